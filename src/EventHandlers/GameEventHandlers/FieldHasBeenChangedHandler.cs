/*
 * When the field reports a change, this asks the mechanics controller to reset the mechanics that
 * depend on the field; the event has no payload, so the controller gets no detail about what
 * changed.
 */
namespace EventHandlers.GameEventHandlers
{
    public class FieldHasBeenChangedHandler : IEventHandler<Events.GameEvents.FieldHasBeenChanged>
    {
        private readonly IMechanicsController _mechanicsController;

        public FieldHasBeenChangedHandler(IMechanicsController mechanicsController)
        {
            _mechanicsController = mechanicsController;
        }

        public void Handle(Events.GameEvents.FieldHasBeenChanged eventMessage)
        {
            _mechanicsController.ResetMechanicsDependingOnFieldChanges();
        }
    }
}
