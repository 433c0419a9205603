/*
 * Handles a BuyButtonClicked event by calling Buy on the metaworld shop controller with the
 * event's shop type.
 */
namespace Windows_Legacy.MetaworldShop.EventHandlers {
    using Events;
    using Metaworld;

    public class BuyProduct : IEventHandler<BuyButtonClicked> {
        private readonly MetaworldShopController _metaworldShopController;

        public BuyProduct(MetaworldShopController metaworldShopController) {
            _metaworldShopController = metaworldShopController;
        }

        public void Handle(BuyButtonClicked eventMessage) {
            _metaworldShopController.Buy(eventMessage.ShopType);
        }
    }
}
