/*
 * Runs the coin shop: it fills each offer with its price and coin reward from the payment
 * controller and starts a purchase when an offer is clicked. While a purchase is pending, the
 * content is hidden behind a spinner. The purchase-finished event brings the content back and
 * closes the window on success. On close it runs the caller's callback and publishes
 * UserClosedBankWindow, saying whether a purchase was started and why the bank was opened.
 */
using Language;
using Payment;
using UnityEngine;
using Zenject;
using Analytics.Main;
using System.Collections.Generic;
using Rewards;
using Windows.Bank.Events;

namespace Windows.Bank
{
	public class BankWindow : BaseWindow
	{
		[Inject] 
		private IPaymentController _paymentController;
		[Inject] 
		private IMainAnalyticsController _mainAnalyticsController;
		
		/// <summary>
		/// Each offer's click action is set to PurchaseButtonClick during Initialize.
		/// </summary>
		public List<BankOfferPackage> offers = new List<BankOfferPackage>();

		public GameObject Spinner;
		public GameObject Content;

		private BankWindowParams _params;

		/// <summary>
		/// Becomes true when a purchase request is sent, before its result is known, and is the
		/// value published on close.
		/// </summary>
		private bool _isPurchased;

		#region implemented abstract members of BaseWindow

		public override void Initialize(BaseWindowParams @params)
		{
			// Subscribed before base.Initialize runs; OnClose removes it again.
			_paymentController.OnPurchaseFinished += OnPurchaseFinished;
			base.Initialize(@params);

			_params = @params as BankWindowParams;
			foreach (var offer in offers)
			{
				offer.PurchaseButtonClickAction = PurchaseButtonClick;
			}
			UpdateWindow();

			// A bank opened to buy coins sends the click event, while any other reason sends the
			// need event with the full transaction context.
			if (_params.Context.TransactionReason == TransactionReason.Coins)
			{
				_mainAnalyticsController.SendViewCoinStoreClickEvent();
			}
			else
			{
				_mainAnalyticsController.SendViewCoinStoreNeedEvent(_params.Context);
			}


			GetAnimator().Play("Default");
		}

		public override void OnClose()
		{
			_paymentController.OnPurchaseFinished -= OnPurchaseFinished;
			if (_params.Callback != null)
			{
				_params.Callback();
			}
			base.OnClose();
			// Published after base.OnClose, so listeners see the window as already closed.
			EventPublisher.Publish(new UserClosedBankWindow(_isPurchased, _params.Context.TransactionReason));
		}
		#endregion

		private void OnPurchaseFinished(bool isSuccess)
		{
			// Restores the offers for both results, so a failed purchase lets the player try
			// again.
			ShowContent(true);
			if (isSuccess)
			{
				_windowsController.CloseWindow(WindowType.Bank, true);
			}
		}

		private void UpdateWindow()
		{
			foreach (BankOfferPackage offer in offers)
			{
				offer.Price.SetText(_paymentController.GetFormattedPriceForPackage(offer.PurchaseType));
				// The reward collection for the package must contain a Coins entry, whose amount
				// is shown as the offer's coin count.
				offer.Coins.SetText(_paymentController.GetRewardsForShopItemType(offer.PurchaseType)[RewardType.Coins].ToString());	
			}

		}

		private void PurchaseButtonClick(ShopItemType purchaseType)
		{
		    // With no network the NoInternet window opens and nothing is marked as purchased.
		    if (Application.internetReachability == NetworkReachability.NotReachable)
		    {
		        _windowsController.OpenWindow(WindowType.NoInternet, null);
		        return;
		    }
		    
			_isPurchased = true;
			SendClickBuyAnalyticsEvent(purchaseType);
			ShowContent(false);
			_paymentController.PurchaseItem(purchaseType);
		}

		private void SendClickBuyAnalyticsEvent(ShopItemType shopType)
		{
			_mainAnalyticsController.SendClickBuyEvent(shopType, _params.Context);
		}

		/// <summary>
		/// The content and the spinner are always set to opposite states.
		/// </summary>
		private void ShowContent(bool value)
		{
			Content.SetActive(value);
			Spinner.SetActive(!value);
		}
	}
}
