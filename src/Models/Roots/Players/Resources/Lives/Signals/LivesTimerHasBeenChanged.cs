using Modules.Lives.Timers;
using Zenject;

namespace Models.Roots.Players.Resources.Lives.Signals
{
    /// <summary>
    /// Fired with the timer (refill or unlimited lives) whose time has changed.
    /// </summary>
    public class LivesTimerHasBeenChanged : Signal<LivesTimerHasBeenChanged, LivesTimerId>
    {
    }
}
