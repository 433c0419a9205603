/*
 * Creates 162 AnimatedTaskItem instances on Start, so flights take existing objects from the pool.
 */
using UnityEngine;

namespace Game
{
    public class TaskItemPool : BasePool<AnimatedTaskItem>
    {
        private void Start()
        {
            var targetGoalCount = 162;
            for (int i = 0; i < targetGoalCount; i++)
            {
                CreateInstance();
            }
        }
    }
}
