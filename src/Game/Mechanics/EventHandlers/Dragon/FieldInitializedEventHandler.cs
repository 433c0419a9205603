/*
 * Rebuilds the dragon mechanic's controllers once the field is initialized.
 * DragonMechanic.Initialize subscribes this handler and Dispose removes it.
 */
using Game.Game.Events;

namespace Game.Mechanics.EventHandlers.Dragon
{
    public class FieldInitializedEventHandler : IEventHandler<FieldInitializedEvent>
    {
        private readonly IDragonMechanic _dragonMechanic;

        public FieldInitializedEventHandler(
            IDragonMechanic dragonMechanic)
        {
            _dragonMechanic = dragonMechanic;
        }

        public void Handle(FieldInitializedEvent eventMessage)
        {
            _dragonMechanic.InitializeDragons();
        }
    }
}
