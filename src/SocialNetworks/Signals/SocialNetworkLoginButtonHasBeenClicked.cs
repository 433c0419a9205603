/*
 * Signal carrying a network id and a login origin.
 */
using Zenject;

namespace SocialNetworks.Signals
{
    public class SocialNetworkLoginButtonHasBeenClicked : Signal<SocialNetworkLoginButtonHasBeenClicked, SocialNetworkId, SocialLoginOrigin>
    {
    }
}
