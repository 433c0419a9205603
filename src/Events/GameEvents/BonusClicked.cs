/*
 * Event data for a bonus click, naming the clicked bonus type; SelectBonusWhenBonusClicked
 * consumes it.
 */
using JetBrains.Annotations;

namespace Events.GameEvents
{
    public class BonusClicked
    {
        public BonusClicked(BonusType bonusType)
        {
            BonusType = bonusType;
        }

        public BonusType BonusType { get; private set; }
    }
}
