/*
 * Carries the shop item type of a failed purchase, set only at construction.
 */
namespace Payment.Events
{
	public class ItemPurchaseFailed
	{
		
		public ItemPurchaseFailed (ShopItemType shopType)
		{
			ShopType = shopType;
		}		

		public ShopItemType ShopType { get;private set; }
	}
}
