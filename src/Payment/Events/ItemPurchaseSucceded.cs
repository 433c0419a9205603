/*
 * Carries the purchase data of a completed purchase, set only at construction.
 */
namespace Payment.Events
{
	public class ItemPurchaseSucceded
	{
		public ItemPurchaseSucceded (PurchaseData purchaseData)
		{
			this.PurchaseData = purchaseData;
		}

		public PurchaseData PurchaseData { get; private set; }
	}
}
