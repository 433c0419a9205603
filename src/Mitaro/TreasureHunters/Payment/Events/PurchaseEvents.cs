/*
 * Message types for the purchase flow: started, succeeded, failed and payment check finished.
 * Success carries the full PurchaseData, while start and failure carry only the shop item type,
 * and the check event carries the check result. The first three expose read-only properties set in
 * their constructors; CheckResult is a public writable field.
 */
namespace Mitaro.TreasureHunters.Payment.Events
{
    public class ItemPurchaseSucceded
    {
        public ItemPurchaseSucceded(PurchaseData purchaseData)
        {
            PurchaseData = purchaseData;
        }

        public PurchaseData PurchaseData { get; private set; }
    }

    public class ItemPurchaseStarted
    {
        public ItemPurchaseStarted(ShopItemType shopType)
        {
            ShopType = shopType;
        }

        public ShopItemType ShopType { get; private set; }
    }

    public class ItemPurchaseFailed
    {
        public ItemPurchaseFailed(ShopItemType shopType)
        {
            ShopType = shopType;
        }

        public ShopItemType ShopType { get; private set; }
    }

    public class PaymentCheckFinished
    {
        public IPaymentCheckResult CheckResult;

        public PaymentCheckFinished(IPaymentCheckResult checkResult)
        {
            CheckResult = checkResult;
        }
    }
}
