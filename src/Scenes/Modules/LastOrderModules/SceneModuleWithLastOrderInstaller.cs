/*
 * Binds the module as a non-lazy single with its interfaces, so the container calls its
 * Initialize, and declares the signal it fires.
 */
using Scenes.Modules.LastOrderModules.Signals;
using Zenject;

namespace Scenes.Modules.LastOrderModules
{
    public class SceneModuleWithLastOrderInstaller : Installer<SceneModuleWithLastOrderInstaller>
    {
        public override void InstallBindings()
        {
            Container.BindInterfacesAndSelfTo<SceneModuleWithLastOrder>().AsSingle().NonLazy();
            Container.DeclareSignal<SceneModuleWithLastOrderHasBeenInitialized>();
        }
    }
}
