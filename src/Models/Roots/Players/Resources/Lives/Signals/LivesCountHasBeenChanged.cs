using Zenject;

namespace Models.Roots.Players.Resources.Lives.Signals
{
    /// <summary>
    /// Fired with the old and the new count on each change of the lives.
    /// </summary>
    public class LivesCountHasBeenChanged : Signal<LivesCountHasBeenChanged, int, int>
    {
    }
}
