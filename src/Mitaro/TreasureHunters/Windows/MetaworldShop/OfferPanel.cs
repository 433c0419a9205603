/*
 * One shop offer button: a click publishes a BuyButtonClicked event carrying the shop type set in
 * the inspector.
 */
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Windows.MetaworldShop.Events;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.MetaworldShop
{
    public class OfferPanel : MonoBehaviour
    {
        [SerializeField]
        private MetaworldShopType _shopType;

        private void OnClick()
        {
            EventPublisher.Publish(new BuyButtonClicked(_shopType));
        }
    }
}
