/*
 * Parameterless signal fired once app friends are stored.
 */
using Zenject;

namespace SocialNetworks.Signals
{
    public class AppFriendsHasBeenReceived : Signal<AppFriendsHasBeenReceived>
    {
    }
}
