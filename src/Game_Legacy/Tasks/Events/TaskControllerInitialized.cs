/*
 * An empty event; the analytics handler sends the game start event when it arrives.
 */
namespace Game_Legacy.Tasks.Events
{
    public class TaskControllerInitialized : IEvent
    {
    }
}
