/*
 * Three event handlers that connect field events to score and tasks. AddPointToScoreEvent awards
 * the item's points through the score controller, so X2 doubling and the score signals apply.
 * FieldParentMoved shifts task positions by the same delta as the field. SandGeneratedEvent raises
 * the Sand task quantity.
 */
using Game.Field.Events;
using Game.Mechanics.Events.Sand;
using Game.Score;
using UnityEngine;


namespace Game.Task.EventHandlers {
    public class AddPointToScoreEventHandler : IEventHandler<AddPointToScoreEvent> {
        private readonly IScoreController _scoreController;

        public AddPointToScoreEventHandler(IScoreController scoreController) {
            _scoreController = scoreController;
        }

        public void Handle(AddPointToScoreEvent eventMessage) {
            _scoreController.AddPointsForItem(eventMessage.Item);
        }
    }


    public class FieldParentMovesHandler : IEventHandler<Generation.Events.FieldParentMoved> {
        private readonly ITaskController _taskController;

        public FieldParentMovesHandler(ITaskController taskController) {
            _taskController = taskController;
        }

        public void Handle(Generation.Events.FieldParentMoved eventMessage) {
            // The delta uses only the event's x and y, with z fixed at zero.
            Vector3 delta = new Vector3(eventMessage.Dx, eventMessage.Dy, 0);
            _taskController.FixParentPosition(delta);
        }
    }
    
    public class SandGeneratedEventHandler : IEventHandler<SandGeneratedEvent> {
        private readonly ITaskController _taskController;

        public SandGeneratedEventHandler(ITaskController taskController) {
            _taskController = taskController;
        }

        public void Handle(SandGeneratedEvent eventMessage) {
            // Each generated sand adds exactly one to the Sand task quantity.
            _taskController.AddTaskQuantity(TaskType.Sand, 1);
        }
    }
}
