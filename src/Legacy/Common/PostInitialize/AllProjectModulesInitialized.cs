/*
 * Zenject signal with no payload, fired by LastOrderProjectModule from its Initialize.
 */
using Zenject;

namespace Legacy.Common.PostInitialize
{
    public class AllProjectModulesInitialized : Signal<AllProjectModulesInitialized>
    {
    }
}
