using Zenject;

namespace Match3.Tasks.FlyingTasks.Signals
{
    /// <summary>
    /// Fired when a task icon starts to fly to its target.
    /// </summary>
    public class FlyingTaskHasBeenStarted : Signal<FlyingTaskHasBeenStarted>
    {
    }
}
