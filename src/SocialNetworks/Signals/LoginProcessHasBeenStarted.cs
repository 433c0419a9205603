/*
 * Signal carrying the network id when a login attempt begins.
 */
using Zenject;

namespace SocialNetworks.Signals
{
    public class LoginProcessHasBeenStarted : Signal<LoginProcessHasBeenStarted, SocialNetworkId>
    {
    }
}
