/*
 * Event carrying the bonus type to focus; the value is set only in the constructor.
 */
using Mitaro.TreasureHunters.Game.Bonuses;

namespace Mitaro.TreasureHunters.Game.Tutorials.Events
{
    public class FocusBonus
    {
        public BonusType BonusType { get; private set; }

        public FocusBonus(BonusType bonusType)
        {
            BonusType = bonusType;
        }
    }
}
