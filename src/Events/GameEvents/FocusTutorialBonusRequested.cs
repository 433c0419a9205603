/*
 * Event carrying the bonus type to focus when a tutorial requests it.
 */
namespace Events.GameEvents
{
    public class FocusTutorialBonusRequested
    {
        public FocusTutorialBonusRequested(BonusType bonusType)
        {
            BonusType = bonusType;
        }

        public BonusType BonusType { get; private set; }
    }
}
