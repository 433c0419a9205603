/*
 * Forwards field parent movement to the task controller as a Vector3 offset built from the event's
 * Dx and Dy.
 */
using DarkTonic.MasterAudio;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Generation.Events;
using Mitaro.TreasureHunters.Utils.Tweens;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game.Task.EventHandlers
{
	public class FieldParentMovesHandler : IEventHandler<FieldParentMoved>
	{
		private readonly ITaskController _taskController;

		public FieldParentMovesHandler(ITaskController taskController)
		{
			_taskController = taskController;
		}

		public void Handle(FieldParentMoved eventMessage)
		{
			// Z is fixed at 0, so only x and y offsets reach FixParentPosition.
			var diff = new Vector3(eventMessage.Dx, eventMessage.Dy, 0);
			_taskController.FixParentPosition(diff);
		}
	}
}
