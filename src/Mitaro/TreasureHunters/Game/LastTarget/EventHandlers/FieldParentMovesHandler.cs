/*
 * Passes each field-parent shift on to the last-target controller so it can correct its parent
 * position, turning the event's Dx and Dy into a vector with zero Z.
 */
using UnityEngine;
using Mitaro.TreasureHunters.Game.Generation.Events;

namespace Mitaro.TreasureHunters.Game.LastTarget.EventHandlers
{
    public class FieldParentMovesHandler : IEventHandler<FieldParentMoved>
    {
        private readonly ILastTargetController _lastTargetController;

        public FieldParentMovesHandler(ILastTargetController lastTargetController) 
        {
            _lastTargetController = lastTargetController;
        }

        public void Handle(FieldParentMoved eventMessage)
        {
            var shiftCoords = new Vector3(eventMessage.Dx, eventMessage.Dy, 0);
            _lastTargetController.FixParentPosition(shiftCoords);
        }
    }
}
