/*
 * Three event handlers drive the stone eater's display. The field-initialized handler shows it. A
 * StoneEaterShowedTask event clears the unknown mode of the current target with the matching key.
 * A TaskCompleted event plays the happy animation, then either shows the next target or sets
 * NeedToShowNextTask on the mechanic.
 */
using System.Linq;
using Game.Game.Events;
using Game.Mechanics.Data;
using Game.Mechanics.Events.StoneEater;
using Game.Task;
using Game.Task.Events;

namespace Game.Mechanics.EventHandlers.StoneEater
{
    public class ShowStoneEater : IEventHandler<FieldInitializedEvent>
    {
        private readonly StoneEaterController _stoneEaterController;

        public ShowStoneEater(StoneEaterController stoneEaterController)
        {
            _stoneEaterController = stoneEaterController;
        }
        
        public void Handle(FieldInitializedEvent eventMessage)
        {
            _stoneEaterController.Show();
        }
    }

    public class ShowTask : IEventHandler<StoneEaterShowedTask>
    {
        private readonly ITaskController _taskController;

        public ShowTask(
            ITaskController taskController)
        {
            _taskController = taskController;
        }

        public void Handle(StoneEaterShowedTask eventMessage)
        {
            // First throws InvalidOperationException when no current target has the event's key,
            // so the key must match an existing target.
            var target = _taskController.CurrentTargets.First(t => t.Key == eventMessage.Key);
            target.IsUnknownMode = false;
        }
    }

    public class ShowTaskOrWinAnimation : IEventHandler<TaskCompleted>
    {
        private readonly IStoneEaterMechanic _stoneEaterMechanic;
        private readonly ITaskController _taskController;
        private readonly StoneEaterController _stoneEaterController;

        public ShowTaskOrWinAnimation(
            IStoneEaterMechanic stoneEaterMechanic,
            ITaskController taskController,
            StoneEaterController stoneEaterController)
        {
            _stoneEaterMechanic = stoneEaterMechanic;
            _taskController = taskController;
            _stoneEaterController = stoneEaterController;
        }

        public void Handle(TaskCompleted eventMessage)
        {
            _stoneEaterController.ShowHappy();
            // When all targets are done, the controller shows the next target now. Otherwise the
            // mechanic is only flagged through NeedToShowNextTask.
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
