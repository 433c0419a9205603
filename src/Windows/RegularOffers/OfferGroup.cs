/*
 * Base for one offer panel inside RegularOffersWindow. The window assigns Callback and calls
 * Initialize on each panel whose OfferType matches, and a panel's buy handler passes its shop item
 * to Callback.
 */
using System;
using Analytics.Main;
using Payment;
using RegularOffers;
using UnityEngine;
using Zenject;

namespace Windows.RegularOffers
{
	public abstract class OfferGroup : MonoBehaviour
	{
		[Inject] protected readonly IPaymentController _paymentController;
		[Inject] protected readonly IMainAnalyticsController _mainAnalyticsController;
		[Inject] protected readonly IShopController _shopController;

		public Action<ShopItemType> Callback;

		[SerializeField] protected TextMeshController _price;
		[SerializeField] protected TextMeshController _oldPrice;
		[SerializeField] protected RegularOfferType _offerType;
		public RegularOfferType OfferType => _offerType;

		public abstract void Initialize(PopupWindowShowPlace callReason);
		public abstract void OnBuyButtonClick();
	}
}
