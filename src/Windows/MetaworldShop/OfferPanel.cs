/*
 * Shop offer whose OnClick publishes a BuyButtonClicked event with its inspector-set shop type,
 * leaving the purchase to the subscribed handler.
 */
using UnityEngine;
using Windows.MetaworldShop.Events;
using Metaworld;

namespace Windows.MetaworldShop
{
    public class OfferPanel : MonoBehaviour
    {
        [SerializeField] private MetaworldShopType _shopType;
        
        private void OnClick()
        {
            EventPublisher.Publish(new BuyButtonClicked(_shopType));
        }
    }
}
