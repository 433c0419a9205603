/*
 * Window parameters holding the purchase data that PurchaseFailedWindow reports to analytics.
 */
namespace Windows_Legacy.PurchaseFailed {
    public class PurchaseFailedWindowParams : BaseWindowParams {
        public PurchaseData PurchaseData;

        public PurchaseFailedWindowParams(PurchaseData purchaseData) {
            this.PurchaseData = purchaseData;
        }
    }
}
