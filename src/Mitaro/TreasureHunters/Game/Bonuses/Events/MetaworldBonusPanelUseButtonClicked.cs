/*
 * Data-free event published by MetaworldBonusPanel's use button and handled by
 * UseMetaworldBonusOnItem.
 */
namespace Mitaro.TreasureHunters.Game.Bonuses.Events
{
    public class MetaworldBonusPanelUseButtonClicked
    {
        public MetaworldBonusPanelUseButtonClicked()
        {
        }
    }
}
