using Scenes.Modules.TasksPanels;
using UnityEngine;

namespace Match3.Tasks.FlyingTasks.TargetGetters
{
    /// <summary>
    /// A task flies to its icon on the scene's tasks panel.
    /// </summary>
    public class TasksPanelTargetGetter : IFlyingTaskTargetGetter
    {
        private readonly TasksPanel _tasksPanel;

        public TasksPanelTargetGetter(TasksPanel tasksPanel)
        {
            _tasksPanel = tasksPanel;
        }

        public Vector3 GetPosition(CurrentTask task)
        {
            return _tasksPanel.GetTaskIcon(task.TaskId, task.SubType).transform.position;
        }
    }
}
