/*
 * Zenject signal fired when the description's cancel button is clicked.
 */
using Zenject;

namespace Match3.Bonuses.Panels.Descriptions.Signals
{
    public class BonusDescriptionHasBeenClicked : Signal<BonusDescriptionHasBeenClicked>
    {
    }
}
