/*
 * Carries the failed purchase's data, reported in both of the window's analytics events.
 */
namespace Windows.PurchaseFailed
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
