/*
 * Fires the AllProjectModulesInitialized signal when Zenject calls Initialize. The project
 * installer binds it with execution order 999999, so it runs after initializables left at default
 * or lower order.
 */
using Zenject;

namespace Legacy.Common.PostInitialize
{
    public class LastOrderProjectModule : IInitializable
    {
        private readonly AllProjectModulesInitialized _allProjectModulesInitialized;
        
        public LastOrderProjectModule(AllProjectModulesInitialized allProjectModulesInitialized)
        {
            _allProjectModulesInitialized = allProjectModulesInitialized;
        }
        
        public void Initialize()
        {
            _allProjectModulesInitialized.Fire();
        }
    }
}
