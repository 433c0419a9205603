/*
 * Shows the Valentine's Day coin package with its price and reward. It keeps the offer's remaining
 * time up to date from temporal offer data and closes after any successful purchase. Initialize
 * and OnClose pair up the data-update and purchase subscriptions.
 */
using System.Collections;
using Payment;
using Payment.Signals;
using TemporalOffers;
using UnityEngine;
using Windows.Bank;
using Zenject;
using Analytics.Main;

namespace Windows.SeasonOffer.ValentinesDay {
  public class ValentinesDayWindow : BaseSeasonOfferWindow {
    [Inject] private readonly ITemporalOffersController _temporalOffersController;
    [Inject] private Payment.Signals.ItemPurchaseSuccededSignal itemPurhaseSuccededSignal;

    [SerializeField] private TextMeshController _timer;
    [SerializeField] private TextMeshController _price;
    [SerializeField] private TextMeshController _reward;

    private System.TimeSpan _timeUntilEnd;

    public override void Initialize(BaseWindowParams @params) {
      base.Initialize(@params);

      // Keeps _timeUntilEnd current whenever saved offer data changes.
      _temporalOffersController.OnSavedDataUpdated += UpdateTimer;

      InitializePackage();
      UpdateTimer();
      StartCoroutine(TimerCoroutine());
      _mainAnalyticsController.SendSpecialOfferEvent(ShopItemType.OfferValentinesDay, _params.ShowPlace);
      itemPurhaseSuccededSignal.Event += OnPurchaseSuccededEvent;
    }

    public override void OnClose() {
      base.OnClose();

      _temporalOffersController.OnSavedDataUpdated -= UpdateTimer;
      itemPurhaseSuccededSignal.Event -= OnPurchaseSuccededEvent;
    }

    private void OnPurchaseSuccededEvent(PurchaseData purchaseData) {
      _windowsController.CloseWindow(WindowType, true, false);
    }

    private void UpdateTimer() {
      // Stores the remaining time only. No label is updated here.
      _timeUntilEnd = _temporalOffersController.GetTimeUntilEnd(TemporalOfferType.ValentinesDay);
    }

    private IEnumerator TimerCoroutine() {
      yield break;
    }

    private void InitializePackage() {
      // The reward label shows only the package's coin amount.
      _reward.SetText(_paymentController.GetRewardsForShopItemType(ShopItemType.OfferValentinesDay)[Rewards.RewardType.Coins].ToString());
      _price.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.OfferValentinesDay));
    }

    private void OnBuyButtonClick() {
      BuyPackage(ShopItemType.OfferValentinesDay);
    }
  }
}
