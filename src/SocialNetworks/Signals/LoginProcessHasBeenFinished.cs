/*
 * Signal carrying the final response of a login attempt.
 */
using SocialNetworks.Adapters.SocialUtils;
using Zenject;

namespace SocialNetworks.Signals
{
    public class LoginProcessHasBeenFinished : Signal<LoginProcessHasBeenFinished, LoginResponse>
    {
    }
}
