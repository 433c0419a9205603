using System;
using Scenes.Match3.Tasks;

namespace Match3.Models.Tasks
{
    /// <summary>
    /// A kind of level goal: the task, the subtype it counts (an item colour or type name, or
    /// empty) and the key the level files name it by.
    /// </summary>
    [Serializable]
    public class BaseTask
    {
        public TaskId TaskId;
        public string SubType;
        public string OriginalKey;

        public BaseTask(TaskId taskId, string subType, string originalKey)
        {
            TaskId = taskId;
            SubType = subType;
            OriginalKey = originalKey;
        }
    }
}
