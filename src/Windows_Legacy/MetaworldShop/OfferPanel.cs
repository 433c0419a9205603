/*
 * Offer button that, when clicked, publishes a BuyButtonClicked event with its inspector-set shop
 * type.
 */
namespace Windows_Legacy.MetaworldShop {
    using UnityEngine;
    using Metaworld;

    public class OfferPanel : MonoBehaviour {
        [SerializeField] private MetaworldShopType _shopType;

        private void OnClick() {
            EventPublisher.Publish(new Events.BuyButtonClicked(_shopType));
        }
    }
}
