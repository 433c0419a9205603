/*
 * Offer panel for one shop type set in the inspector. Initialize fills the coin count and old
 * price only when those texts are assigned. It always fills the price and sends a special-offer
 * analytics event. A buy click passes that same shop type to Callback.
 */
using UnityEngine;

namespace Windows {
    public class OneLotOfferGroup : OfferGroup
    {
        [SerializeField] protected ShopType _shopType;
        [SerializeField] private TextMeshController _coinsCount;

        public override void Initialize(PopupWindowCallReason callReason) {
            if (_coinsCount != null) {
                string value = _paymentController.GetRewardForPurchase(_shopType)[RewardType.Coins].ToString();
                _coinsCount.SetText(value);
            }
            // Two decimals plus the currency code, so 4.99 with EUR shows as 4.99EUR.
            _price.SetText(_paymentController.GetPriceValueForPackage(_shopType).ToString("0.00") + _paymentController.GetCurrencyCodeForPackage(_shopType));
            if (_oldPrice != null) {
                _oldPrice.SetText(_paymentController.GetOldPriceForPackage(_shopType).ToString("0.00") + _paymentController.GetCurrencyCodeForPackage(_shopType));
            }
            _analyticsController.SendSpecialOfferEvent(_shopType, callReason);
        }

        public override void OnBuyButtonClick()
        {
            Callback(_shopType);
        }
    }
}
