/*
 * Reacts to a FieldInitializedEvent by asking the injected treasure mechanic to initialize the
 * treasure substrates on the field. The handler holds no state of its own.
 */
using Zenject;
using Game.Field;
using Game.Game.Events;

namespace Game.Mechanics.EventHandlers
{
    public class InitializeTreasures : IEventHandler<FieldInitializedEvent>
    {
        private readonly ITreasureMechanic _treasureMechanic;

        public InitializeTreasures(ITreasureMechanic treasureMechanic)
        {
            _treasureMechanic = treasureMechanic;
        }
        
        public void Handle(FieldInitializedEvent eventMessage)
        {
            _treasureMechanic.InitializeTreasures();
        }
    }
}
