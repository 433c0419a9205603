/*
 * Fires SceneModuleWithLastOrderHasBeenInitialized when the container calls its Initialize, giving
 * listeners a signal for the moment this module is initialized.
 */
using JetBrains.Annotations;
using Scenes.Modules.LastOrderModules.Signals;
using Zenject;

namespace Scenes.Modules.LastOrderModules
{
    [UsedImplicitly]
    public class SceneModuleWithLastOrder : IInitializable
    {
        private readonly SceneModuleWithLastOrderHasBeenInitialized _sceneModuleWithLastOrderHasBeenInitialized;

        public SceneModuleWithLastOrder(SceneModuleWithLastOrderHasBeenInitialized sceneModuleWithLastOrderHasBeenInitialized)
        {
            _sceneModuleWithLastOrderHasBeenInitialized = sceneModuleWithLastOrderHasBeenInitialized;
        }

        public void Initialize()
        {
            // Fires once per Initialize call, with no payload.
            _sceneModuleWithLastOrderHasBeenInitialized.Fire();
        }
    }
}
