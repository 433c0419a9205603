/*
 * Event published as a bonus is applied, carrying the bonus type and the target item;
 * SendUseBonusAnalytics reports it.
 */
namespace Mitaro.TreasureHunters.Game.Bonuses.Events
{
    public class PlayerUsedBonus
    {
        public BonusType BonusType { get; private set; }
        public BaseItem Item { get; private set; }
        
        public PlayerUsedBonus(BonusType bonusType, BaseItem item)
        {
            BonusType = bonusType;
            Item = item;
        }
    }
}
