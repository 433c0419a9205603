/*
 * Base for one offer's panel in the regular offers window. The window shows the group whose
 * OfferType matches its params, sets Callback and then calls Initialize. OnBuyButtonClick reports
 * the chosen shop item through Callback.
 */
using System;
using Analytics_Legacy.Main;
using Payment;
using RegularOffers;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.RegularOffers
{
	public abstract class OfferGroup : MonoBehaviour
	{
		[Inject]
		protected readonly IPaymentController _paymentController;
		[Inject]
		protected readonly IMainAnalyticsController  _mainAnalyticsController;
		[Inject]
		protected readonly IShopController _shopController;

		public Action<ShopItemType> Callback;
		
		[SerializeField] protected TextMeshController _price;
		[SerializeField] protected TextMeshController _oldPrice;
		[SerializeField] protected RegularOfferType _offerType;

		public RegularOfferType OfferType => _offerType;

		public abstract void Initialize(PopupWindowShowPlace callReason);

		public abstract void OnBuyButtonClick();
	}
}
