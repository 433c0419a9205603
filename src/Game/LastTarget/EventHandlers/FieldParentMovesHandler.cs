/*
 * Turns each FieldParentMoved event's Dx and Dy into a flat Vector3 offset, with z fixed at 0, and
 * passes it to the last-target controller so the mask moves by the same amount.
 */
using Game.Generation.Events;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

#pragma warning disable 0649

namespace Game.LastTarget.EventHandlers
{
    public class FieldParentMovesHandler : IEventHandler<FieldParentMoved>
    {
        public FieldParentMovesHandler([NotNull] ILastTargetController lastTargetController)
        {
            _lastTargetController = lastTargetController;
        }

        public void Handle(FieldParentMoved eventMessage)
        {
            Vector3 offset = new Vector3(eventMessage.Dx, eventMessage.Dy, 0);
            _lastTargetController.FixParentPosition(offset);
        }

        [NotNull]
        private readonly ILastTargetController _lastTargetController;
    }
}
