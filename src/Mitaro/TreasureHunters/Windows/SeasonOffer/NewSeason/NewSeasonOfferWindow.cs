/*
 * Shows the single-package new-season offer with a price, a fixed duration label and a countdown
 * to the offer's end. Initialize fills the package texts, logs analytics, subscribes to saved-data
 * updates and purchase success, then starts the injected Timer. OnClose undoes both subscriptions
 * and stops the timer. Ticks redraw the countdown, and either the timer ending or a successful
 * purchase closes the window.
 */
using System;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Payment;
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.TemporalOffers;
using Mitaro.TreasureHunters.Language;

namespace Mitaro.TreasureHunters.Windows.SeasonOffer.NewSeason
{
	public class NewSeasonOfferWindow : BaseSeasonOfferWindow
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
		private TextMeshController _price;
		[SerializeField]
		private TextMeshController _unlimText;

        public override void Initialize(BaseWindowParams @params)
        {
			base.Initialize (@params);
			this._temporalOffersController.OnSavedDataUpdated += this.StartTimer;
            this.InitializePackage();
			this._mainAnalyticsController.SendSpecialOfferEvent(ShopItemType.NewSeasonOffer, this._params.ShowPlace);
			this.itemPurhaseSuccededSignal.Event += this.OnPurchaseSuccededEvent;
            this.StartTimer();
            this.GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
			base.OnClose ();
			this._temporalOffersController.OnSavedDataUpdated -= this.StartTimer;
			this.itemPurhaseSuccededSignal.Event -= this.OnPurchaseSuccededEvent;
			this._timer.StopTimer();
		}
     

        private void StartTimer()
        {
            // Runs again on each saved-data update, so SetUp receives the fresh remaining time
            // before the timer restarts.
            this._timer.SetUp(this._temporalOffersController.GetTimeUntilEnd (TemporalOfferType.NewSeasonOffer));
            this._timer.StartTimer(this.OnTimerEnded, this.OnTimerTicked);
        }

        private void OnTimerTicked(int value)
        {
			// Uses hours-minutes-seconds: 3725 seconds shows as one hour, two minutes and five
			// seconds.
			var result = new TimeSpan (0, 0, value).FormatToTimer (TimerFormatType.HhMmSs);
            this._timerText.SetText(result);
        }

        private void OnTimerEnded()
        {
            this._windowsController.CloseWindow(this.WindowType, true, false);
        }

        private void OnPurchaseSuccededEvent(PurchaseData purchaseData)
        {
            this._windowsController.CloseWindow(this.WindowType, true, false);
        }

		private void InitializePackage()
		{
            // The duration label depends on the current language: Russian gets its own text, and
            // every other language gets the English one.
            _unlimText.SetText(LanguageController.CurrentLanguage == LangType.RU? "1 час" : "1 hour");
            this._price.SetText(this._paymentController.GetFormattedPriceForPackage(ShopItemType.NewSeasonOffer));
		}

        private void OnBuyButtonClick()
        {
            this.BuyPackage(ShopItemType.NewSeasonOffer);
        }
    }
}
