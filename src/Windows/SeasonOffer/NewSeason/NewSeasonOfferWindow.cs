/*
 * Shows the new-season offer with its price, a fixed duration label and a countdown. The timer
 * restarts on temporal offer data updates. The window closes when the countdown ends or a purchase
 * succeeds. OnClose removes both subscriptions and stops the timer.
 */
using System;
using Payment;
using Payment.Signals;
using Rewards;
using TemporalOffers;
using Zenject;
using Analytics.Main;

namespace Windows.SeasonOffer.NewSeason {
  public class NewSeasonOfferWindow : BaseSeasonOfferWindow {
    [Inject] private readonly ITemporalOffersController _temporalOffersController;
    [Inject] private readonly Timer             _timer;
    [Inject] private Payment.Signals.ItemPurchaseSuccededSignal itemPurhaseSuccededSignal;

    [UnityEngine.SerializeField] private TextMeshController   _timerText;
    [UnityEngine.SerializeField] private TextMeshController   _price;
    [UnityEngine.SerializeField] private TextMeshController   _unlimText;


    public override void Initialize(BaseWindowParams @params) {
      base.Initialize(@params);

      // Refreshed offer data rebuilds the countdown from the new remaining time.
      _temporalOffersController.OnSavedDataUpdated += StartTimer;

      InitializePackage();
      _mainAnalyticsController.SendSpecialOfferEvent(ShopItemType.NewSeasonOffer, _params.ShowPlace);
      itemPurhaseSuccededSignal.Event += OnPurchaseSuccededEvent;
      StartTimer();
      GetAnimator().Play("Default");
    }

    public override void OnClose() {
      base.OnClose();

      _temporalOffersController.OnSavedDataUpdated -= StartTimer;
      itemPurhaseSuccededSignal.Event -= OnPurchaseSuccededEvent;
      _timer.StopTimer();
    }

    private void StartTimer() {
      _timer.SetUp(_temporalOffersController.GetTimeUntilEnd(TemporalOfferType.NewSeasonOffer));
      _timer.StartTimer(OnTimerEnded, OnTimerTicked);
    }

    private void OnTimerTicked(int value) {
      // Seconds are formatted as hours, minutes and seconds. For example, 90 gives 00:01:30.
      string timer = new TimeSpan(0, 0, value).FormatToTimer(TimerFormatType.HhMmSs);
      _timerText.SetText(timer);
    }

    private void OnTimerEnded() {
      _windowsController.CloseWindow(WindowType, true, false);
    }

    private void OnPurchaseSuccededEvent(PurchaseData purchaseData) {
      _windowsController.CloseWindow(WindowType, true, false);
    }

    private void InitializePackage() {
      // The duration label is picked by language: Russian text for RU, English otherwise.
      _unlimText.SetText(Language.LanguageController.CurrentLanguage == Language.LangType.RU ? "1 час" : "1 hour");
      _price.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.NewSeasonOffer));
    }

    private void OnBuyButtonClick() { 
      BuyPackage(ShopItemType.NewSeasonOffer);
    }
  }
}
