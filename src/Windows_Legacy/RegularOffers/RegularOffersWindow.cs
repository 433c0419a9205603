/*
 * Window that shows one regular offer and handles its purchase. Initialize shows only the offer
 * group whose type matches the params, points every group's Callback at BuyButtonClicked and
 * initializes the visible group. Closing runs the params callback unless a purchase was started.
 */
using System.Collections.Generic;
using Analytics_Legacy.Main;
using Map_Legacy;
using Models.Roots.Players.Payments;
using Payment;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.RegularOffers
{
	public class RegularOffersWindow : BaseWindow
	{
		[Inject]
		private IPaymentController _paymentController;
		[Inject]
		private IMainAnalyticsController _mainAnalyticsController;

		private RegularOffersWindowParams _params;

		[SerializeField] private List<OfferGroup> _offers = new List<OfferGroup>();

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as RegularOffersWindowParams;

			// Callback is set on hidden groups as well, but only the matching group is
			// initialized.
			foreach (var offer in _offers)
			{
				var active = offer.OfferType == _params.OfferType;
				offer.Callback = BuyButtonClicked;
				offer.gameObject.SetActive(active);
				if (active)
				{
					offer.Initialize(_params.ShowPlace);
				}
			}
		}

		public override void OnClose()
		{
			base.OnClose();
			if (_params.Callback != null)
			{
				_params.Callback();
			}
		}

		protected override void CloseButtonClick()
		{
			WindowsManager.CloseWindow(WindowType, true);
		}

		private void BuyButtonClicked(ShopItemType shopItemType)
		{
			_mainAnalyticsController.SendClickBuyEvent(shopItemType, new TransactionContext_Legacy(TransactionContextType_Legacy.Offers, TransactionReason.Offer, 0, _params.ShowPlace));
			// Cleared before closing so OnClose does not run the close callback when the window
			// ended in a purchase.
			_params.Callback = null;
			_paymentController.PurchaseItem(shopItemType);
			CloseButtonClick();
		}
	}
}
