/*
 * Event with no payload; its handlers decrease the moves and finish the current tutorial step.
 */
namespace Events.GameEvents
{
    public class PlayerMadeCombination
    {
        public PlayerMadeCombination()
        {
        }
    }
}
