/*
 * Handles a CheckTask event by optionally scoring the event's item and then checking tasks against
 * it.
 */
using Game.Task;

namespace EventHandlers.GameEventHandlers
{
    public class CheckTaskHandler : IEventHandler<Events.GameEvents.CheckTask>
    {
        private readonly ITaskController _taskController;
        private readonly IScoreController _scoreController;

        public CheckTaskHandler(ITaskController taskController, IScoreController scoreController)
        {
            _taskController = taskController;
            _scoreController = scoreController;
        }

        public void Handle(Events.GameEvents.CheckTask eventMessage)
        {
            // Points are added only when the event asks for score, and always before the task
            // check.
            if (eventMessage.IsCheckScore)
            {
                _scoreController.AddPointsForItem(eventMessage.Item);
            }

            _taskController.CheckTasksForItem(eventMessage.Item);
        }
    }
}
