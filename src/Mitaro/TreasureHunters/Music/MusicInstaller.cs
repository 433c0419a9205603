/*
 * Binds MusicController as a single instance under its interfaces, and binds MusicView as a single
 * instance built from the serialized view's game object.
 */
using UnityEngine;
using Zenject;

namespace Music
{
    public class MusicInstaller : MonoInstaller
    {
        [SerializeField] private MusicView _view;

        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<MusicController>();
            Container.Bind<MusicView>().ToSinglePrefab(_view.gameObject);
        }
    }
}
