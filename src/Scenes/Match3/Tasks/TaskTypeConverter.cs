using System;
using Scenes.Match3.Items;

namespace Scenes.Match3.Tasks
{
    /// <summary>
    /// The task that counts an item kind: the TaskId of the same name, or None for a kind no task
    /// counts.
    /// </summary>
    public static class TaskTypeConverter
    {
        public static TaskId ToTaskType(ItemId itemId)
        {
            TaskId taskId;
            return Enum.TryParse(itemId.ToString(), out taskId) ? taskId : TaskId.None;
        }
    }
}
