/*
 * Turns each field-parent move into an offset of Dx and Dy with z 0 and hands it to the tasks
 * manager's FixParentPosition.
 */
using UnityEngine;
using Game_Legacy.FieldGeneration.Events;

namespace Game_Legacy.Tasks.EventHandlers
{
    public class FieldParentMovesHandler : IEventHandler<FieldParentMoved>
    {
        private readonly ITasksManager _tasksManager;
        
        public FieldParentMovesHandler(ITasksManager tasksManager)
        {
            _tasksManager = tasksManager;
        }

        public void Handle(FieldParentMoved eventMessage)
        {
            var delta = new Vector3(eventMessage.Dx, eventMessage.Dy, 0);
            _tasksManager.FixParentPosition(delta);
        }
    }
}
