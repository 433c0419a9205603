/*
 * Base for offer panels in the regular offers window. The window selects a panel by OfferType,
 * sets its Callback and calls Initialize on the active panel. OnBuyButtonClick returns the chosen
 * shop type through Callback.
 */
using System;
using UnityEngine;
using Zenject;
using Payment;
using RegularOffers;

namespace Windows {
    public abstract class OfferGroup : MonoBehaviour
    {
        [Inject] protected readonly IPaymentController _paymentController;
        [Inject] protected readonly IAnalyticsController _analyticsController;
        [Inject] protected readonly IShopController _shopController;

        /// <summary>
        /// Must be set before a buy click. RegularOffersWindow assigns it to every panel in its
        /// list.
        /// </summary>
        public Action<ShopType> Callback;

        [SerializeField] protected TextMeshController _price;
        [SerializeField] protected TextMeshController _oldPrice;
        [SerializeField] protected RegularOfferType _offerType;

        public RegularOfferType OfferType {
            get { return _offerType; }
        }

        public abstract void Initialize(PopupWindowCallReason callReason);
        public abstract void OnBuyButtonClick();
    }
}
