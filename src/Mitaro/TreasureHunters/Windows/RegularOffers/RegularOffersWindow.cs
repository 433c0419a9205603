/*
 * Shows the offer panels whose type matches the requested offer type and routes their purchases.
 * Initialize wires every panel's Callback to BuyButtonClicked, but it activates and initializes
 * only the matching panels. A buy logs analytics, clears the caller's close callback, starts the
 * purchase and closes the window.
 */
using UnityEngine;
using Mitaro.TreasureHunters.Rewards;
using System.Collections.Generic;
using System;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Analytics.Main;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.RegularOffers
{
	public class RegularOffersWindow : BaseWindow
	{
		[Inject] private IPaymentController _paymentController;
		[Inject] private IMainAnalyticsController _mainAnalyticsController;

		private RegularOffersWindowParams _params;

		[SerializeField] private List<OfferGroup> _offers = new List<OfferGroup>();

		#region implemented abstract members of BaseWindow
		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);

			_params = @params as RegularOffersWindowParams;

			foreach(OfferGroup group in _offers)
			{
				// Every panel gets the callback, but only matching panels are initialized, so
				// special-offer analytics events fire only for the offers actually shown.
				bool isActive = group.OfferType == _params.OfferType;
				group.Callback = new Action<ShopItemType>(BuyButtonClicked);
				group.gameObject.SetActive(isActive);
				if(isActive)
				{
					group.Initialize(_params.ShowPlace);
				}
			}
		}

		public override void OnClose()
		{
			base.OnClose();

			if(_params.Callback != null)
			{
				_params.Callback();
			}
		}
		#endregion


		private void BuyButtonClicked(ShopItemType shopItemType)
		{
			_mainAnalyticsController.SendClickBuyEvent(shopItemType, new OfferTransactionContext(TransactionReason.Offer, 0, _params.ShowPlace));
			// Cleared before the window closes, so OnClose does not run the caller's close
			// callback after a purchase.
			_params.Callback = null;
			_paymentController.PurchaseItem(shopItemType);
			_windowsController.CloseWindow(this.WindowType, true, false);
		}
	}
}
