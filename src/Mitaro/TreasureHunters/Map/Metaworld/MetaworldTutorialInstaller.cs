/*
 * Binds one shared tutorial controller, also under all its interfaces, plus the scene's tutorial
 * view it is built with.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map.Metaworld
{
    public class MetaworldTutorialInstaller : MonoInstaller
    {
        [SerializeField]
        private MetaworldTutorialView _view;

        public override void InstallBindings()
        {
            Container.Bind<MetaworldTutorialController>().ToSingle();
            Container.BindAllInterfacesToSingle<MetaworldTutorialController>();

            Container.Bind<MetaworldTutorialView>().ToSingleInstance(_view);
        }
    }
}
