/*
 * Lays out one TaskIcon per current task. Icons already created are reused, and new ones come from
 * the serialized factory only when the icon list is shorter than the task list. The panel type
 * decides whether the icons show a task's Count or its RemainingCount.
 */
using System;
using Match3.Tasks;
using Scenes.Match3.Tasks;
using Utils;
using Utils.Extensions;
using System.Collections.Generic;
using System.Linq;
using Utils.Factories;

namespace Scenes.Modules.TasksPanels
{
	public class TasksPanel : MonoBeh
	{
		[UnityEngine.SerializeField] private MonoFactory _tasksFactory;
		[UnityEngine.SerializeField] private UnityEngine.Transform _tasksParentTransform;

		private readonly List<TaskIcon> _tasks = new List<TaskIcon>();

		public List<TaskIcon> Tasks => _tasks;

		public void Setup(List<CurrentTask> tasks, TaskPanelType taskPanelType)
		{
			Func<CurrentTask, int> countGetter;

			switch ( taskPanelType )
			{
				case TaskPanelType.Count: countGetter = task => task.Count;
					break;

				case TaskPanelType.RemainingCount: countGetter = task => task.RemainingCount;
					break;

				// Any panel type other than the two above throws before any icon is touched.
				default: throw new Exception("no implementation for {0}".FormatString(taskPanelType));
			}

			// Icons beyond tasks.Count, left over from an earlier and longer setup, stay as they
			// were.
			for ( int i = 0; i < tasks.Count; i++ )
			{
				GetTaskIcon(i).Setup(tasks[i], countGetter);
			}
		}

		public TaskIcon GetTaskIcon(TaskId taskId, string subType)
		{
			// Returns the first icon that matches both id and subtype, or null when none does.
			return _tasks.FirstOrDefault(task => task.CurrentTask.TaskId == taskId && task.CurrentTask.SubType == subType);
		}

		private TaskIcon GetTaskIcon(int index)
		{
			// Indexes are filled in order from 0, so each call adds at most one icon. For example,
			// with 2 icons, index 2 creates the third.
			if ( _tasks.Count <= index ) CreateTask();

			return _tasks[index];
		}

		private void CreateTask()
		{
			TaskIcon taskIcon = _tasksFactory.Create<TaskIcon>();
			taskIcon.transform.UnderTransform(_tasksParentTransform).ToLocalZero().ToOneScale();
			_tasks.Add(taskIcon);
		}
	}
}
