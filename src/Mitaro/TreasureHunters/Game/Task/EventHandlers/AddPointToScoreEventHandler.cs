/*
 * Handles AddPointToScoreEvent by scoring the event's item through the score controller, which
 * applies x2 doubling and fires the score signals. Unlike CheckTaskHandler, it does not run a task
 * check.
 */
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Score;

namespace Mitaro.TreasureHunters.Game.Task.EventHandlers
{
	public class AddPointToScoreEventHandler : IEventHandler<AddPointToScoreEvent>
	{
		#region Public Fields

		private readonly IScoreController _scoreController;

		#endregion

		#region Constructor

		public AddPointToScoreEventHandler(IScoreController scoreController)
		{
			_scoreController = scoreController;
		}

		#endregion

		#region Interface implementation

		public void Handle(AddPointToScoreEvent eventMessage)
		{
			// The item is passed as is; its type and super type choose the points.
			_scoreController.AddPointsForItem(eventMessage.Item);
		}

		#endregion
	}
}
