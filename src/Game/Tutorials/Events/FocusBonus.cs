/*
 * Event message carrying one BonusType, set in the constructor and read-only afterwards.
 */
namespace Game.Tutorials.Events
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
