/*
 * Event that carries the shop type of a clicked offer, set once at construction.
 */
namespace Windows_Legacy.MetaworldShop.Events {
    using Metaworld;

    public class BuyButtonClicked : IEvent {
        public BuyButtonClicked(MetaworldShopType shopType) {
            ShopType = shopType;
        }

        public MetaworldShopType ShopType { get; private set; }
    }
}
