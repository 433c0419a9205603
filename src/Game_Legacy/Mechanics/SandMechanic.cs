/*
 * Sand variant of the spreading mechanic: it grows one new Sand blocker beside an existing one per
 * Execute, unless sand was destroyed since the previous call, and publishes SandGeneratedEvent.
 */
using Game_Legacy.Damage;
using Game_Legacy.Mechanics.Events.Sand;
using Game_Legacy.GameField;
using Game_Legacy.Tasks;
using Game_Legacy.Tasks.EventHandlers;
using Scenes.Match3.Items;

namespace Game_Legacy.Mechanics
{
    public class SandMechanic : BaseSandMechanic<Sand, SandGeneratedEvent, SandGeneratedEventHandler>
    {
        public SandMechanic(IField field, IItemsPool itemsPool, IDamageDealer damageDealer, ITasksManager tasksManager) 
            : base(field, itemsPool, damageDealer, tasksManager)
        { }

        public override MechanicType MechanicType => MechanicType.Sand;
        
        protected override ItemId ItemId => ItemId.Sand;
    }
}
