/*
 * Zenject signal with no payload, fired by LastOrderSceneModule from its Initialize.
 */
using Zenject;

namespace Legacy.Common.PostInitialize
{
    public class AllSceneModulesInitialized : Signal<AllSceneModulesInitialized>
    {
    }
}
