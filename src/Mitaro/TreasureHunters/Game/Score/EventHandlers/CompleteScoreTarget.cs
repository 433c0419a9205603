/*
 * Handles the UserGetBronzeScore event by completing the Score task on the task controller.
 * ScoreController publishes this event on MetaworldV2 levels when the score first reaches the
 * bronze threshold.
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
	public class CompleteScoreTarget : IEventHandler<Task.Events.UserGetBronzeScore>
	{
		#region Public Fields
		
		private readonly ITaskController _taskController;

		#endregion

		#region Constructor

		public CompleteScoreTarget(ITaskController taskController)
		{
			_taskController = taskController;
		}

		#endregion

		#region Interface Implementation

		/// <summary>
		/// Nothing from the event is read, and every delivery calls CompleteTask again.
		/// </summary>
		public void Handle(Task.Events.UserGetBronzeScore eventMessage)
		{
			_taskController.CompleteTask(TaskType.Score);
		}

		#endregion
	}
}
