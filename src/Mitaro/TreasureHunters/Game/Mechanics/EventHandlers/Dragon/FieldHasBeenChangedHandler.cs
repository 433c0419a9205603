/*
 * On each field change event, tells the dragon mechanic to reset its damage toggle; the event's
 * contents are not read.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics.EventHandlers.Dragon
{
    using Field.Events;

    public class FieldHasBeenChangedHandler : IEventHandler<FieldHasBeenChanged>
    {
        private readonly IDragonMechanic _dragonMechanic;

        public FieldHasBeenChangedHandler(IDragonMechanic dragonMechanic)
        {
            _dragonMechanic = dragonMechanic;
        }

        public void Handle(FieldHasBeenChanged eventMessage)
        {
            _dragonMechanic.ResetDamageToggle();
        }
    }
}
