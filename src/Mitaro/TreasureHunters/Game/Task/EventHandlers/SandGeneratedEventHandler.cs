/*
 * Raises the Sand task quantity by one for each SandGeneratedEvent.
 */
using Mitaro.TreasureHunters.Game.Mechanics.Events.Sand;
using Mitaro.TreasureHunters.Game.Task;

namespace Mitaro.TreasureHunters.Game.Task.EventHandlers
{
	public class SandGeneratedEventHandler : IEventHandler<SandGeneratedEvent>
	{
		#region Public Fields
		
		private readonly ITaskController _taskController;
		
		#endregion

		#region Constructor

		public SandGeneratedEventHandler(ITaskController taskController)
		{
			_taskController = taskController;
		}

		#endregion

		#region Interface implementation

		public void Handle(SandGeneratedEvent eventMessage)
		{
			// Nothing is read from the event, so several generated sand items need one event each
			// to be counted.
			_taskController.AddTaskQuantity(TaskType.Sand, 1);
		}

		#endregion
	}
}
