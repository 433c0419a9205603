/*
 * Handles BuyButtonClicked events by passing the event's shop type to MetaworldShopController.Buy.
 * The controller comes in through the constructor and is the only state the handler keeps.
 */
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Windows.MetaworldShop.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.MetaworldShop.EventHandlers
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
