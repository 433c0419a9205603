/*
 * Carries the shop item type of a purchase being started, read-only after construction.
 */
namespace Payment.Events
{
    public class ItemPurchaseStarted
    {
        public ItemPurchaseStarted(ShopItemType shopType)
        {
            ShopType = shopType;
        }

        public ShopItemType ShopType { get; private set; }
    }
}
