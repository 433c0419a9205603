/*
 * Shows a two-package Easter offer window. It fills both packages' coin rewards and prices from
 * the payment controller, logs an analytics view and runs a countdown until the temporal offer
 * ends. The injected Timer is set up from the offer controller's remaining time, and it is set up
 * again and restarted whenever saved offer data changes. Each tick redraws the remaining time, and
 * either the timer ending or a successful purchase closes the window. Initialize subscribes to the
 * data-update and purchase signals, and OnClose removes both and stops the timer, so the two
 * methods must stay paired.
 */
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.TemporalOffers;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.SeasonOffer.EasterSpecial
{
	public class EasterSpecialOfferWindow : BaseSeasonOfferWindow
	{
		[Inject]
		private readonly ITemporalOffersController _temporalOffersController;
		[Inject]
		private readonly Timer _timer;
		[Inject]
		private Payment.Signals.ItemPurchaseSuccededSignal itemPurhaseSuccededSignal;

		[SerializeField]
		private TextMeshController _timerText;
		[SerializeField]
		private TextMeshController _firstPrice;
		[SerializeField]
		private TextMeshController _firstReward;
		[SerializeField]
		private TextMeshController _secondPrice;
		[SerializeField]
		private TextMeshController _secondReward;

		private System.TimeSpan _timeUntilEnd;

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			// Subscribed before the first StartTimer so that a later saved-data refresh re-reads
			// the end time and restarts the same timer.
			_temporalOffersController.OnSavedDataUpdated += StartTimer;
			InitializePackage();
			_mainAnalyticsController.SendSpecialOfferEvent(ShopItemType.EasterSpecialOffer1, _params.ShowPlace);
			this.itemPurhaseSuccededSignal.Event += this.OnPurchaseSuccededEvent;
			StartTimer();
            this.GetAnimator().Play("Default");
		}

		public override void OnClose()
		{
			base.OnClose ();
			_temporalOffersController.OnSavedDataUpdated -= StartTimer;
			this.itemPurhaseSuccededSignal.Event -= this.OnPurchaseSuccededEvent;
			_timer.StopTimer();
		}

		private void StartTimer()
		{
			_timer.SetUp(_temporalOffersController.GetTimeUntilEnd(TemporalOfferType.EasterSpecial));
			_timer.StartTimer(OnTimerEnded, OnTimerTicked);
		}

		private void OnTimerTicked(int value)
		{
			// The tick value is read as whole seconds: 90061 becomes one day, one hour, one minute
			// and one second before it is formatted.
			var result = new System.TimeSpan(0, 0, value).FormatToTimer(TimerFormatType.DdHhMmOrHhMmSs);
			_timerText.SetText(result);
		}

		private void OnTimerEnded()
		{
			_windowsController.CloseWindow(this.WindowType, true, false);
		}

		private void OnPurchaseSuccededEvent(PurchaseData purchaseData)
		{
			// Closes on every successful purchase signal, whatever item the purchase data names.
			_windowsController.CloseWindow(this.WindowType, true, false);
		}

		private void InitializePackage()
		{
			// Only the coin entry of each package's rewards is shown, read by indexing the rewards
			// with RewardType.Coins.
			_firstReward.SetText(_paymentController.GetRewardsForShopItemType(ShopItemType.EasterSpecialOffer1)[RewardType.Coins].ToString());
			_firstPrice.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.EasterSpecialOffer1));
			_secondReward.SetText(_paymentController.GetRewardsForShopItemType(ShopItemType.EasterSpecialOffer2)[RewardType.Coins].ToString());
			_secondPrice.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.EasterSpecialOffer2));
		}

		private void OnFirstBuyButtonClick()
		{
			BuyPackage(ShopItemType.EasterSpecialOffer1);
		}

		private void OnSecondButButtonClick()
		{
			BuyPackage(ShopItemType.EasterSpecialOffer2);
		}
	}
}
