/*
 * Base for one offer panel in the regular offers window. Subclasses fill the price labels from the
 * injected payment services in Initialize, and they pass buy clicks on through Callback. The
 * owning window assigns Callback before it calls Initialize, and it uses OfferType to decide which
 * panel to show.
 */
using UnityEngine;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Rewards;
using System;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.RegularOffers;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.RegularOffers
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

		public RegularOfferType OfferType { get { return _offerType; } }

		public abstract void Initialize(PopupWindowShowPlace callReason);

		public abstract void OnBuyButtonClick();
	}
}
