/*
 * Zenject signal fired when the Portal description's use button is clicked.
 */
using Zenject;

namespace Match3.Bonuses.Panels.Descriptions.Signals
{
    public class BonusDescriptionUseButtonHasBeenClicked : Signal<BonusDescriptionUseButtonHasBeenClicked>
    {
    }
}
