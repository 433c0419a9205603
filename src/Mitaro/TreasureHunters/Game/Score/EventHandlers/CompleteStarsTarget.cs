/*
 * Handles the UserGetThreeStars event by completing the Stars task on the task controller.
 * ScoreController publishes this event on Metaworld levels when the score first reaches the gold
 * threshold.
 */
using Mitaro.TreasureHunters.Game.Score;
using Mitaro.TreasureHunters.Game.Score.EventHandlers;
using Mitaro.TreasureHunters.Game.Score.Signals;
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.Scenes;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Score.EventHandlers
{
	public class CompleteStarsTarget : IEventHandler<Task.Events.UserGetThreeStars>
	{
		#region Public Fields
		
		private readonly ITaskController _taskController;

		#endregion

		#region Constructor

		public CompleteStarsTarget(ITaskController taskController)
		{
			_taskController = taskController;
		}

		#endregion

		#region Interface Implementation

		/// <summary>
		/// Nothing from the event is read, and every delivery calls CompleteTask again.
		/// </summary>
		public void Handle(Task.Events.UserGetThreeStars eventMessage)
		{
			_taskController.CompleteTask(TaskType.Stars);
		}

		#endregion
	}
}
