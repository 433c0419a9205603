using Zenject;

namespace Models.Roots.Players.Progress.Signals
{
    /// <summary>
    /// Fired once the paywall level of the current season has been unlocked (bought, or opened with a map).
    /// </summary>
    public class PaywallHasBeenUnlocked : Signal<PaywallHasBeenUnlocked>
    {
    }
}
