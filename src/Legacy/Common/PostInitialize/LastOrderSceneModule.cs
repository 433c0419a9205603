/*
 * Fires the injected AllSceneModulesInitialized signal when Zenject calls Initialize, so
 * subscribers react at the point this initializable is reached in scene startup.
 */
using Zenject;

namespace Legacy.Common.PostInitialize
{
    public class LastOrderSceneModule : IInitializable
    {
        private readonly AllSceneModulesInitialized _allSceneModulesInitialized;
        
        public LastOrderSceneModule(AllSceneModulesInitialized allSceneModulesInitialized)
        {
            _allSceneModulesInitialized = allSceneModulesInitialized;
        }
        
        public void Initialize()
        {
            _allSceneModulesInitialized.Fire();
        }
    }
}
