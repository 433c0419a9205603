using Zenject;
using Match3.Bonuses.Panels.Nodes;

namespace Match3.Bonuses.Panels.Nodes.Sections.Signals
{
    /// <summary>
    /// Fired with the bonus node the player has clicked.
    /// </summary>
    public class BonusNodeHasBeenClicked : Signal<BonusNodeHasBeenClicked, BonusNode>
    {
    }
}
