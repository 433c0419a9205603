/*
 * An empty event; the Score task handler completes that task when it arrives.
 */
namespace Game_Legacy.Tasks.Events
{
    public class UserGetBronzeScore : IEvent
    {
    }
}
