/*
 * Reacts to each completed task by first showing the stone eater's happy state. If the task
 * controller reports all targets completed, it calls ShowNextTarget on the controller right away.
 * Otherwise it only sets NeedToShowNextTask on the stone eater mechanic, which leaves the next
 * step to that mechanic.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics.EventHandlers.StoneEater
{
    using Task;
    using Task.Events;

    public class ShowTaskOrWinAnimation : IEventHandler<TaskCompleted>
    {
        private readonly IStoneEaterMechanic _stoneEaterMechanic;
        private readonly ITaskController _taskController;
        private readonly StoneEaterController _stoneEaterController;

        public ShowTaskOrWinAnimation(IStoneEaterMechanic stoneEaterMechanic, ITaskController taskController, StoneEaterController stoneEaterController)
        {
            _stoneEaterMechanic = stoneEaterMechanic;
            _taskController = taskController;
            _stoneEaterController = stoneEaterController;
        }

        public void Handle(TaskCompleted eventMessage)
        {
            _stoneEaterController.ShowHappy();
            if (_taskController.IsAllTargetsCompleted())
            {
                _stoneEaterController.ShowNextTarget();
            }
            else
            {
                _stoneEaterMechanic.NeedToShowNextTask = true;
            }
        }
    }
}
