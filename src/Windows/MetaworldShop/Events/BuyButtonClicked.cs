/*
 * Event message carrying the shop type of the offer whose buy button was pressed, published by
 * OfferPanel.
 */
namespace Windows.MetaworldShop.Events
{
    public class BuyButtonClicked
    {
        public BuyButtonClicked(Metaworld.MetaworldShopType shopType)
        {
            ShopType = shopType;
        }

        public Metaworld.MetaworldShopType ShopType { get; private set; }
    }
}
