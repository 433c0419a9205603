/*
 * Parameterless signal fired before the adapter logout is requested.
 */
using Zenject;

namespace SocialNetworks.Signals
{
    public class LogoutProcessHasBeenStarted : Signal<LogoutProcessHasBeenStarted>
    {
    }
}
