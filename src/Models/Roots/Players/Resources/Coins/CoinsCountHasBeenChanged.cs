using Zenject;

namespace Models.Roots.Players.Resources.Coins
{
    /// <summary>
    /// Fired with the old and the new count on each change of the coins.
    /// </summary>
    public class CoinsCountHasBeenChanged : Signal<CoinsCountHasBeenChanged, int, int>
    {
    }
}
