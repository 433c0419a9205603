/*
 * Liana variant of the spreading mechanic: it grows one new Liana blocker beside an existing one
 * per Execute, unless a liana was destroyed since the previous call, and publishes
 * LianaGeneratedEvent.
 */
using Game_Legacy.Damage;
using Game_Legacy.Mechanics.Events.Liana;
using Game_Legacy.GameField;
using Game_Legacy.Tasks;
using Game_Legacy.Tasks.EventHandlers;
using Scenes.Match3.Items;

namespace Game_Legacy.Mechanics
{
    public class LianaMechanic : BaseSandMechanic<Liana, LianaGeneratedEvent, LianaGeneratedEventHandler>
    {
        public LianaMechanic(IField field, IItemsPool itemsPool, IDamageDealer damageDealer, ITasksManager tasksManager) 
            : base(field, itemsPool, damageDealer, tasksManager)
        { }

        public override MechanicType MechanicType => MechanicType.Liana;
        
        protected override ItemId ItemId => ItemId.Liana;
    }
}
