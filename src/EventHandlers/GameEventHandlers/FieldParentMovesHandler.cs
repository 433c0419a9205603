/*
 * When the field's parent moves by Dx and Dy, passes the same offset to the task, tutorial and
 * last-target controllers, in that order, so each can fix its parent position.
 */
using UnityEngine;
using Game.LastTarget;

namespace EventHandlers.GameEventHandlers
{
    public class FieldParentMovesHandler : IEventHandler<Events.GameEvents.FieldParentMoved>
    {
        private readonly ITaskController _taskController;
        private readonly ITutorialsController _tutorialsController;
        private readonly LastTargetController _lastTargetController;

        public FieldParentMovesHandler(ITaskController taskController, ITutorialsController tutorialsController, 
            LastTargetController lastTargetController)
        {
            _taskController = taskController;
            _tutorialsController = tutorialsController;
            _lastTargetController = lastTargetController;
        }

        public void Handle(Events.GameEvents.FieldParentMoved eventMessage)
        {
            // Z is 0, so only the planar offset from the event is forwarded.
            Vector3 fieldParentMovement = new Vector3(eventMessage.Dx, eventMessage.Dy, 0);
            _taskController.FixParentPosition(fieldParentMovement);
            _tutorialsController.FixParentPosition(fieldParentMovement);
            _lastTargetController.FixParentPosition(fieldParentMovement);
        }
    }
}
