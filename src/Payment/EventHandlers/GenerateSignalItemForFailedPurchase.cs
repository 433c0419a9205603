/*
 * Fires the injected ItemPurchaseFailedSignal trigger for each ItemPurchaseFailed event. The
 * event's shop type is not passed on, so signal listeners learn only that some purchase failed.
 */
namespace Payment.EventHandlers
{
    using Events;
    using Signals;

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
