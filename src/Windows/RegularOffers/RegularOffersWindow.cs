/*
 * Hosts every offer panel and shows only those matching the requested offer type. A buy click logs
 * analytics, starts the purchase and closes the window. The callback from the params runs on close
 * unless a purchase was made.
 */
using System.Collections.Generic;
using Analytics.Main;
using Payment;
using RegularOffers;
using UnityEngine;
using Zenject;

namespace Windows.RegularOffers
{
	public class RegularOffersWindow : BaseWindow
	{
		[Inject] private IPaymentController _paymentController;
		[Inject] private IMainAnalyticsController _mainAnalyticsController;

		private RegularOffersWindowParams _params;

		[SerializeField] private List<OfferGroup> _offers = new List<OfferGroup>();

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as RegularOffersWindowParams;
			foreach (var offer in _offers)
			{
				var active = offer.OfferType == _params.OfferType;
				// Every panel gets the callback whether or not it is shown; only the shown panels
				// are initialized.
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

		private void BuyButtonClicked(ShopItemType shopItemType)
		{
			// The click is logged with a zero amount and the show place before the purchase
			// starts.
			_mainAnalyticsController.SendClickBuyEvent(shopItemType,
				new OfferTransactionContext(TransactionReason.Offer, 0, _params.ShowPlace));

			// Cleared first, so OnClose skips the callback after a purchase.
			_params.Callback = null;
			_paymentController.PurchaseItem(shopItemType);
			_windowsController.CloseWindow(WindowType, true, false);
		}
	}
}
