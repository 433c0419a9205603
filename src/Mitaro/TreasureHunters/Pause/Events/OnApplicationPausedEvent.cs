/*
 * Empty message that PauseController publishes when the application pauses outside the preloader.
 */
namespace Pause.Events
{
    public class OnApplicationPausedEvent
    {
    }
}
