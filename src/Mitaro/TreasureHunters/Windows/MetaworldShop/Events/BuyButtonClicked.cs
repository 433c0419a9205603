/*
 * Event message naming which shop to buy from; the type is fixed at construction.
 */
using Mitaro.TreasureHunters.Metaworld;

namespace Mitaro.TreasureHunters.Windows.MetaworldShop.Events
{
    public class BuyButtonClicked
    {
        public BuyButtonClicked(MetaworldShopType shopType)
        {
            ShopType = shopType;
        }
        
        public MetaworldShopType ShopType { get; private set; }
    }
}
