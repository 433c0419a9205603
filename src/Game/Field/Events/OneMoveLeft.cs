/*
 * Data-free event message published when a settled board has exactly one move left.
 */
namespace Game.Field.Events
{
    public class OneMoveLeft
    {
        public OneMoveLeft()
        {
        }
    }
}
