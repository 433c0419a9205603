/*
 * Computes the target position for a flying task from the current task.
 */
using UnityEngine;

namespace Match3.Tasks.FlyingTasks.TargetGetters
{
    public interface IFlyingTaskTargetGetter
    {
        Vector3 GetPosition(CurrentTask task);
    }
}
