/*
 * Signal carrying the result of a wall post.
 */
using SocialNetworks.Adapters.SocialUtils;
using Zenject;

namespace SocialNetworks.Modules.WallPoster.Signals
{
    public class SocialWallPostingHasBeenFinished : Signal<SocialWallPostingHasBeenFinished, Response>
    {
    }
}
