/*
 * Relays each ItemPurchaseSucceded event to ItemPurchaseSuccededSignal. It passes the event's
 * PurchaseData as the signal argument, so subscribers receive the item type and check result that
 * came with the purchase.
 */
using Mitaro.TreasureHunters.Payment.Events;
using Mitaro.TreasureHunters.Payment.Signals;

namespace Mitaro.TreasureHunters.Payment.EventHandlers
{
    public class GenerateSignalItemForSuccededPurchase : IEventHandler<ItemPurchaseSucceded>
    {
        private readonly ItemPurchaseSuccededSignal.Trigger _itemPurchaseSuccededSignal;

        public GenerateSignalItemForSuccededPurchase(ItemPurchaseSuccededSignal.Trigger itemPurchaseSuccededSignal)
        {
            _itemPurchaseSuccededSignal = itemPurchaseSuccededSignal;
        }

        public void Handle(ItemPurchaseSucceded eventMessage)
        {
            _itemPurchaseSuccededSignal.Fire(eventMessage.PurchaseData);
        }
    }
}
