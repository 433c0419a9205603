/*
 * A Zenject signal fired with a social Response when a sync attempt ends.
 */
namespace SelmeTo.Syncronization
{
    public class SyncProcessHasBeenFinished : Zenject.Signal<SyncProcessHasBeenFinished, SocialNetworks.Adapters.SocialUtils.Response> {}
}
