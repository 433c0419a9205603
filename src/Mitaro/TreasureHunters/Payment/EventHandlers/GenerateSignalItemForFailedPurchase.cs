/*
 * Relays each ItemPurchaseFailed event to ItemPurchaseFailedSignal by firing its trigger with no
 * argument. Signal subscribers learn that a purchase failed, but the failed shop type is not
 * passed to them.
 */
using Mitaro.TreasureHunters.Payment.Events;
using Mitaro.TreasureHunters.Payment.Signals;

namespace Mitaro.TreasureHunters.Payment.EventHandlers
{
    public class GenerateSignalItemForFailedPurchase : IEventHandler<ItemPurchaseFailed>
    {
        private readonly ItemPurchaseFailedSignal.Trigger _itemPurchaseFailedSignal;

        public GenerateSignalItemForFailedPurchase(ItemPurchaseFailedSignal.Trigger itemPurchaseFailedSignal)
        {
            _itemPurchaseFailedSignal = itemPurchaseFailedSignal;
        }

        public void Handle(ItemPurchaseFailed eventMessage)
        {
            _itemPurchaseFailedSignal.Fire();
        }
    }
}
