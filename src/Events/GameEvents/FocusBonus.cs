/*
 * Event naming a bonus type, which HandleFocusBonus passes on to the bonuses controller.
 */
using JetBrains.Annotations;

namespace Events.GameEvents
{
    public class FocusBonus
    {
        public FocusBonus(BonusType bonusType)
        {
            BonusType = bonusType;
        }

        public BonusType BonusType { get; private set; }
    }
}
