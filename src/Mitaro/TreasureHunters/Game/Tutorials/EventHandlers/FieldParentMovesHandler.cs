/*
 * Turns the field-moved event's Dx and Dy into a vector with z set to 0 and passes it to the
 * tutorials controller, so tutorial visuals move with the field.
 */
using Mitaro.TreasureHunters.Game.Generation.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Tutorials.EventHandlers
{
    public class FieldParentMovesHandler : IEventHandler<FieldParentMoved>
    {
        private readonly ITutorialsController _tutorialsController;

        public FieldParentMovesHandler(ITutorialsController tutorialsController)
        {
            _tutorialsController = tutorialsController;
        }

        public void Handle(FieldParentMoved eventMessage)
        {
            Vector3 position = new Vector3(eventMessage.Dx, eventMessage.Dy, 0);
            _tutorialsController.FixParentPosition(position);
        }
    }
}
