/*
 * Four events with no payload: field initialized, bonus selected, bonus used and tutorial
 * finished; their handlers only need to know that each happened.
 */
namespace Events.GameEvents
{
    public class FieldInitialized
    {
        public FieldInitialized()
        {
        }
    }

    public class PlayerSelectedBonus
    {
        public PlayerSelectedBonus()
        {
        }
    }

    public class PlayerUsedBonus
    {
        public PlayerUsedBonus()
        {
        }
    }

    public class TutorialFinished
    {
        public TutorialFinished()
        {
        }
    }
}
