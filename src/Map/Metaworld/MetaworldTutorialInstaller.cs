/*
 * Registers the tutorial controller as one single instance under its type and all its interfaces,
 * and binds the scene's tutorial view for its constructor.
 */
using UnityEngine;
using Zenject;

namespace Map.Metaworld
{
    public class MetaworldTutorialInstaller : MonoInstaller
    {
        [SerializeField] private MetaworldTutorialView _view;

        public override void InstallBindings()
        {
            Container.Bind<MetaworldTutorialController>().ToSingle();
            Container.BindAllInterfacesToSingle<MetaworldTutorialController>();
            Container.Bind<MetaworldTutorialView>().ToSingleInstance(_view);
        }
    }
}
