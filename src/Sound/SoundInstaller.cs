/*
 * Binds SoundPlayer as a single instance behind all its interfaces, so Zenject runs its
 * Initialize, and also as its own type. SoundView is created from its prefab.
 */
using UnityEngine;
using Zenject;

namespace Sound
{
    public class SoundInstaller : MonoInstaller
    {
        [SerializeField]
        private SoundView _view;
        
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<SoundPlayer>();
            Container.Bind<SoundPlayer>().ToSingle();
            Container.Bind<SoundView>().ToSinglePrefab(_view.gameObject);
        }
    }
}
