// The game's own code, written from its callers: SocialInvitesSender fires it with the result and the
// number of invited users, as SocialRequestsSender fires SocialRequestHasBeenFinished.
using SocialNetworks.Adapters.SocialUtils;
using Zenject;

namespace SocialNetworks.Modules.InvitesSender.Signals
{
    /// <summary>
    /// Carries the invite result and the number of invited users.
    /// </summary>
    public class SocialInviteHasBeenFinished : Signal<SocialInviteHasBeenFinished, Response, int>
    {
    }
}
