/*
 * Empty message that PauseController publishes when the application resumes outside the preloader.
 */
namespace Pause.Events
{
    public class OnApplicationUnpausedEvent
    {
    }
}
