using Zenject;

namespace Scenes.Match3.Bonuses.Signals
{
    /// <summary>
    /// Fired with the bonus whose node the player has selected.
    /// </summary>
    public class BonusNodeHasBeenSelected : Signal<BonusNodeHasBeenSelected, BonusId>
    {
    }
}
