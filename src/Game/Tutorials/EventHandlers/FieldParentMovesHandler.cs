/*
 * Converts each FieldParentMoved event into a Vector3 offset with z set to 0 and passes it to the
 * tutorials controller. This keeps tutorial visuals aligned with the moved field.
 */
using Game.Generation.Events;
using UnityEngine;

namespace Game.Tutorials.EventHandlers
{
    public class FieldParentMovesHandler : IEventHandler<FieldParentMoved>
    {
        private readonly ITutorialsController _tutorialsController;

        public FieldParentMovesHandler(ITutorialsController tutorialsController) => _tutorialsController = tutorialsController;

        public void Handle(FieldParentMoved eventMessage)
        {
            Vector3 delta = new Vector3(eventMessage.Dx, eventMessage.Dy, 0f);
            _tutorialsController.FixParentPosition(delta);
        }
    }
}
