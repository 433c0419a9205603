/*
 * Asks the dragon mechanic to initialize its dragons whenever a field initialized event is
 * handled; the mechanic is injected through the constructor.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics.EventHandlers.Dragon
{
    using Game.Events;

    public class FieldInitializedEventHandler : IEventHandler<FieldInitializedEvent>
    {
        private readonly IDragonMechanic _dragonMechanic;

        public FieldInitializedEventHandler(IDragonMechanic dragonMechanic)
        {
            _dragonMechanic = dragonMechanic;
        }

        public void Handle(FieldInitializedEvent eventMessage)
        {
            _dragonMechanic.InitializeDragons();
        }
    }

}
