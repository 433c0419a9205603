/*
 * Keeps the last-target controller's parent in step with the field: each FieldParentMoved event's
 * Dx and Dy become a Vector3 offset with zero z, passed to FixParentPosition.
 */
using Game_Legacy.FieldGeneration.Events;
using Match3.Scripts.Models.Services;
using UnityEngine;

namespace Game_Legacy.LastTarget.EventHandlers
{
    public class FieldParentMovesHandler : IEventHandler<FieldParentMoved>
    {
        private readonly ILastTargetController _lastTargetController;

        public FieldParentMovesHandler(ILastTargetController lastTargetController) => _lastTargetController = lastTargetController;

        public void Handle(FieldParentMoved eventMessage)
        {
            var offset = new Vector3(eventMessage.Dx, eventMessage.Dy, 0);
            _lastTargetController.FixParentPosition(offset);
        }
    }
}
