/*
 * Handles CheckTaskEvent for one item. If the event's IsCheckScore flag is set, it scores the item
 * first; in every case, it then has the task controller check the item against the level tasks.
 */
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Mechanics;
using Mitaro.TreasureHunters.Game.Mechanics.Events.Sand;
using Mitaro.TreasureHunters.Game.Score;
using Mitaro.TreasureHunters.Game.Spirits;
using Mitaro.TreasureHunters.Game.Task;
using Mitaro.TreasureHunters.Game.Task.Events;

namespace Mitaro.TreasureHunters.Game.Task.EventHandlers
{
	public class CheckTaskHandler : IEventHandler<CheckTaskEvent>
	{
		#region Public Fields
		
		private readonly ITaskController _taskController;
		private readonly IScoreController _scoreController;
		
		#endregion

		#region Constructor

		public CheckTaskHandler(ITaskController taskController, IScoreController scoreController)
		{
			_taskController = taskController;
			_scoreController = scoreController;

		}

		#endregion

		#region Interface Implementation

		public void Handle(CheckTaskEvent eventMessage)
		{
			// Scoring runs first, so GetPointsForItem reads the current Tile targets before
			// CheckTasksForItem handles this item.
			if (eventMessage.IsCheckScore)
			{
				_scoreController.AddPointsForItem(eventMessage.Item);
			}
			_taskController.CheckTasksForItem(eventMessage.Item);
		}

		#endregion
	}
}
