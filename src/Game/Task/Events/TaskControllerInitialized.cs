/*
 * An empty event message; handling it sends the start-of-game analytics.
 */
using JetBrains.Annotations;

namespace Game.Task.Events
{
    [PublicAPI]
    public class TaskControllerInitialized
    {
    }
}
