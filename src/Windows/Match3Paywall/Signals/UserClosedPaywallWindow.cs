/*
 * Parameterless signal fired when the player closes the paywall window.
 */
using Zenject;

namespace Windows.Match3Paywall.Signals
{
    public class UserClosedPaywallWindow : Signal<UserClosedPaywallWindow>
    {
    }
}
