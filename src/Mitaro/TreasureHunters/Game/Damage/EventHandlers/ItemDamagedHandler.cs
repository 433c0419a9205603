/*
 * Turns each ItemDamagedEvent into an ItemDamagedSignal carrying the item, its destroyed flag and
 * its release delay. The signal fires for every event. The item is reported to the achievements
 * handler only when it was destroyed.
 */
using Mitaro.TreasureHunters.Game.Damage.Signals;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.GPG.Achievements;

namespace Mitaro.TreasureHunters.Game.Damage.EventHandlers
{
    public class ItemDamagedHandler : IEventHandler<ItemDamagedEvent>
    {
        private readonly ItemDamagedSignal.Trigger _itemDamagedSignal;
        private readonly IAchievementsHandler _achievementsHandler;

        public ItemDamagedHandler(ItemDamagedSignal.Trigger itemDamagedSignal, IAchievementsHandler achievementsHandler)
        {
            _itemDamagedSignal = itemDamagedSignal;
            _achievementsHandler = achievementsHandler;
        }

        public void Handle(ItemDamagedEvent eventMessage)
        {
            _itemDamagedSignal.Fire(eventMessage.Item, eventMessage.IsDestroyed, eventMessage.ReleaseDelay);

            if (eventMessage.IsDestroyed)
                _achievementsHandler.ItemDestroyed(eventMessage.Item);
        }
    }
}
