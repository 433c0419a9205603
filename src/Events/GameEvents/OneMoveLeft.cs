/*
 * Event with no payload that signals one move is left; OneMoveLeftHandler consumes it.
 */
namespace Events.GameEvents
{
    public class OneMoveLeft
    {
		public OneMoveLeft()
        {
        }
    }
}
