/*
 * Event handler that turns a BuyButtonClicked event into a Buy call on the metaworld shop
 * controller for the event's shop type. The controller is supplied through the constructor.
 */
using Windows.MetaworldShop.Events;
using Metaworld;

namespace Windows.MetaworldShop.EventHandlers
{
    public class BuyProduct : IEventHandler<BuyButtonClicked>
    {
        private readonly MetaworldShopController _metaworldShopController;

        public BuyProduct(MetaworldShopController metaworldShopController)
        {
            _metaworldShopController = metaworldShopController;
        }
        
        public void Handle(BuyButtonClicked eventMessage)
        {
            _metaworldShopController.Buy(eventMessage.ShopType);
        }
    }
}
