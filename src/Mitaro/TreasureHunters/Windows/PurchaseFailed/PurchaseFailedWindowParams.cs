/*
 * Carries the failed purchase's data so the window can attach it to both of its analytics events.
 */
namespace Mitaro.TreasureHunters.Windows.PurchaseFailed
{
	public class PurchaseFailedWindowParams : BaseWindowParams
    {
        public PurchaseData PurchaseData;

        public PurchaseFailedWindowParams(PurchaseData purchaseData)
        {
            PurchaseData = purchaseData;
        }
	}
}
