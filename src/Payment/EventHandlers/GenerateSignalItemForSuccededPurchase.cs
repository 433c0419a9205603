/*
 * Fires ItemPurchaseSuccededSignal for each ItemPurchaseSucceded event, passing the event's
 * PurchaseData as the signal argument. Signal listeners thus get the item type, SKU, token,
 * transaction id and check result.
 */
namespace Payment.EventHandlers
{
    using Payment.Events;
    using Payment.Signals;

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
