using Match3.Items;
using Match3.Tasks.FlyingTasks.Signals;
using Match3.Tasks.FlyingTasks.TargetGetters;

namespace Match3.Tasks.FlyingTasks
{
    /// <summary>
    /// Sends the icon of the task a destroyed item counts for from the item to the task's place.
    /// </summary>
    public class FlyingTasksStarter
    {
        private readonly FlyingTasksPool _pool;
        private readonly IFlyingTaskTargetGetter _targetGetter;
        private readonly FlyingTaskHasBeenStarted _flyingTaskHasBeenStarted;

        public FlyingTasksStarter(FlyingTasksPool pool, IFlyingTaskTargetGetter targetGetter,
            FlyingTaskHasBeenStarted flyingTaskHasBeenStarted)
        {
            _pool = pool;
            _targetGetter = targetGetter;
            _flyingTaskHasBeenStarted = flyingTaskHasBeenStarted;
        }

        public void StartFlyingTask(IItem item, CurrentTask task)
        {
            _flyingTaskHasBeenStarted.Fire();

            _pool.Get().Fly(item.Position, _targetGetter.GetPosition(task), task.GetSpriteName(), _pool.Release);
        }
    }
}
