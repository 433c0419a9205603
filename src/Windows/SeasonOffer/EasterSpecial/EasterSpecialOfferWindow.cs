/*
 * Shows a time-limited offer with two coin packages, each with its price and coin reward, and a
 * countdown. The timer restarts whenever the temporal offer data changes. The window closes when
 * the countdown runs out or any purchase succeeds. OnClose removes every subscription added in
 * Initialize and stops the timer.
 */
using System;
using Payment;
using Payment.Signals;
using Rewards;
using TemporalOffers;
using Zenject;
using Analytics.Main;


namespace Windows.SeasonOffer.EasterSpecial {
  public class EasterSpecialOfferWindow : BaseSeasonOfferWindow {
    [Inject] private readonly TemporalOffers.ITemporalOffersController _temporalOffersController;
    [Inject] private readonly Timer        _timer;
    [Inject] private Payment.Signals.ItemPurchaseSuccededSignal itemPurhaseSuccededSignal;

    [UnityEngine.SerializeField] private TextMeshController _timerText;
    [UnityEngine.SerializeField] private TextMeshController _firstPrice;
    [UnityEngine.SerializeField] private TextMeshController _firstReward;
    [UnityEngine.SerializeField] private TextMeshController _secondPrice;
    [UnityEngine.SerializeField] private TextMeshController _secondReward;

    private TimeSpan _timeUntilEnd;

    public override void Initialize(BaseWindowParams @params) {
      base.Initialize(@params);

      // When saved offer data is refreshed, the countdown is rebuilt from the new remaining time.
      _temporalOffersController.OnSavedDataUpdated += StartTimer;

      InitializePackage();

      _mainAnalyticsController.SendSpecialOfferEvent(ShopItemType.EasterSpecialOffer1, _params.ShowPlace);
      itemPurhaseSuccededSignal.Event += OnPurchaseSuccededEvent;
      // Started after the purchase subscription, with the time left for the Easter offer.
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
      _timer.SetUp(_temporalOffersController.GetTimeUntilEnd(TemporalOfferType.EasterSpecial));
      _timer.StartTimer(OnTimerEnded, OnTimerTicked);
    }

    private void OnTimerTicked(int value) {
      // The tick value is whole seconds. For example, 3725 becomes 01:02:05 before the chosen
      // timer format is applied.
      string timer = new TimeSpan(0, 0, value).FormatToTimer(TimerFormatType.DdHhMmOrHhMmSs);
      _timerText.SetText(timer);
    }

    private void OnTimerEnded() {
      _windowsController.CloseWindow(WindowType, true, false);
    }

    /// <summary>
    /// Any successful purchase closes the offer, not only one of these two packages.
    /// </summary>
    private void OnPurchaseSuccededEvent(PurchaseData purchaseData) {
      _windowsController.CloseWindow(WindowType, true, false);
    }

    private void InitializePackage() {
      // Both packages show only their coin reward and formatted store price.
      _firstReward.SetText(_paymentController.GetRewardsForShopItemType(ShopItemType.EasterSpecialOffer1)[RewardType.Coins].ToString());
      _firstPrice.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.EasterSpecialOffer1));
      _secondReward.SetText(_paymentController.GetRewardsForShopItemType(ShopItemType.EasterSpecialOffer2)[RewardType.Coins].ToString());
      _secondPrice.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.EasterSpecialOffer2));
    }

    private void OnFirstBuyButtonClick() {
      BuyPackage(ShopItemType.EasterSpecialOffer1);
    }

    private void OnSecondButButtonClick() {
      BuyPackage(ShopItemType.EasterSpecialOffer2);
    }
  }
}
