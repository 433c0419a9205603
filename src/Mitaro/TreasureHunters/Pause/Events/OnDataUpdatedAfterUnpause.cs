/*
 * Empty message that PauseController publishes after the unpause notifications have gone out.
 */
namespace Pause.Events
{
    public class OnDataUpdatedAfterUnpause
    {

    }
}
