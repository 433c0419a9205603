/*
 * On each completed task, plays the stone eater's happy reaction, then shows the next target if
 * every task is complete. Otherwise it only sets the mechanic's NeedToShowNextTask flag and does
 * not show the task itself.
 */
using Game_Legacy.Tasks;
using Game_Legacy.Tasks.Events;

namespace Game_Legacy.Mechanics.EventHandlers.StoneEater
{
    public class ShowTaskOrWinAnimation : IEventHandler<TaskCompleted>
    {
        private readonly IStoneEaterMechanic _stoneEaterMechanic;
        private readonly ITasksManager _tasksManager;
        private readonly StoneEaterController _stoneEaterController;

        public ShowTaskOrWinAnimation(
            IStoneEaterMechanic stoneEaterMechanic,
            ITasksManager tasksManager,
            StoneEaterController stoneEaterController)
        {
            _stoneEaterMechanic = stoneEaterMechanic;
            _tasksManager = tasksManager;
            _stoneEaterController = stoneEaterController;
        }

        public void Handle(TaskCompleted eventMessage)
        {
            _stoneEaterController.ShowHappy();
            if (_tasksManager.IsAllTasksComplete())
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
