using Zenject;

namespace Scenes.Match3.Bonuses.Signals
{
    /// <summary>
    /// Fired when the selected bonus node is unselected.
    /// </summary>
    public class BonusNodeHasBeenUnselected : Signal<BonusNodeHasBeenUnselected>
    {
    }
}
