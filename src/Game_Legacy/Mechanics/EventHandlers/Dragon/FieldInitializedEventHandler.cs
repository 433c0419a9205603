/*
 * On a FieldInitializedEvent, asks the dragon mechanic to initialize its dragons; nothing from the
 * event message is read.
 */
using Game_Legacy.Game.Events;

namespace Game_Legacy.Mechanics.EventHandlers.Dragon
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
