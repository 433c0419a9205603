using Scenes.Match3.Bonuses;
using Zenject;

namespace Models.Roots.Players.Resources.Bonuses.Signals
{
    /// <summary>
    /// Fired with the bonus and its new count on each change of a bonus count.
    /// </summary>
    public class BonusCountHasBeenChanged : Signal<BonusCountHasBeenChanged, BonusId, int>
    {
    }
}
