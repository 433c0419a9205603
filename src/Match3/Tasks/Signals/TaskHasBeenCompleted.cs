using Zenject;

namespace Match3.Tasks.Signals
{
    /// <summary>
    /// Fired when a level task has reached its count.
    /// </summary>
    public class TaskHasBeenCompleted : Signal<TaskHasBeenCompleted>
    {
    }
}
