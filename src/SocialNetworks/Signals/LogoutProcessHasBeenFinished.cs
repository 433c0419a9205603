/*
 * Parameterless signal fired after logout has reset the social model.
 */
using Zenject;

namespace SocialNetworks.Signals
{
    public class LogoutProcessHasBeenFinished : Signal<LogoutProcessHasBeenFinished>
    {
    }
}
