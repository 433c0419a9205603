/*
 * When the stone eater shows a task, finds the current target whose key matches the event's key
 * and turns off its unknown mode. First throws InvalidOperationException if no target matches.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics.EventHandlers.StoneEater
{
    using System.Linq;
    using Events.StoneEater;
    using Task;

    public class ShowTask : IEventHandler<StoneEaterShowedTask>
    {
        private readonly ITaskController _taskController;

        public ShowTask(ITaskController taskController)
        {
            _taskController = taskController;
        }

        public void Handle(StoneEaterShowedTask eventMessage)
        {
            _taskController.CurrentTargets.First(t => t.Key == eventMessage.Key).IsUnknownMode = false;
        }
    }
}
