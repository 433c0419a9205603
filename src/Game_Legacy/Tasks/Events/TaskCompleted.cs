/*
 * An event type with no fields that signals a task was completed.
 */
namespace Game_Legacy.Tasks.Events
{
    public class TaskCompleted : IEvent
    {
    }
}
