/*
 * Map button for the new-season temporal offer that stays visible while the offer is available and
 * shows its remaining time from an injected Timer. UpdateState restarts the timer from the offer's
 * time until end; the timer's end, saved-data updates and a purchase of the NewSeasonOffer item
 * all call UpdateState again. Start subscribes, and OnDestroy unsubscribes and stops the timer.
 */
using System;
using Payment;
using Payment.Signals;
using TemporalOffers;
using Windows;
using Windows.SeasonOffer;
using Zenject;

namespace Map
{
    public class NewSeasonOfferButton : BaseAnchorButton
    {
        [Inject]
        private readonly IWindowsController _windowsController;

        [Inject]
        private readonly ITemporalOffersController _temporalOffersController;

        [Inject]
        private readonly ItemPurchaseSuccededSignal _itemPurchaseSuccededSignal;
        
        [UnityEngine.SerializeField]
        private TextMeshController _timerText;

        [Inject]
        private readonly Timer _timer;

        public override void UpdateState()
        {
            bool isAvailable = _temporalOffersController.IsOfferAvailable(TemporalOfferType.NewSeasonOffer);
            gameObject.SetActive(isAvailable);
            // Stopped first so a refresh does not start a second countdown on top of the running
            // one.
            _timer.StopTimer();
            if (isAvailable)
            {
                _timer.SetUp(_temporalOffersController.GetTimeUntilEnd(TemporalOfferType.NewSeasonOffer));
                _timer.StartTimer(OnTimerEnded, OnTimerTicked);
            }
        }
        
        private void OnClick()
        {
            _windowsController.OpenWindow(
                WindowType.NewSeasonOffer,
                new SeasonOfferWindowParams(null, Windows.RegularOffers.PopupWindowShowPlace.ButtonClick)
            );
        }

        private void Start()
        {
            _temporalOffersController.OnSavedDataUpdated += UpdateState;
            _itemPurchaseSuccededSignal.Event += OnItemPurchaseSucceded;
            UpdateState();
        }

        private void OnTimerTicked(int value)
        {
            // The tick value is in seconds: 90 becomes 0 h 1 min 30 s before formatting.
            string mShopBonusTime = new TimeSpan(0, 0, value).FormatToTimer(TimerFormatType.HhMmSs);
            _timerText.SetText(mShopBonusTime);
        }

        private void OnTimerEnded()
        {
            UpdateState();
        }
        
        private void OnDestroy()
        {
            _temporalOffersController.OnSavedDataUpdated -= UpdateState;
            _itemPurchaseSuccededSignal.Event -= OnItemPurchaseSucceded;
            _timer.StopTimer();
        }

        private void OnItemPurchaseSucceded(PurchaseData purchaseData)
        {
            // Other purchases leave the button as it is.
            if (purchaseData.Type == ShopItemType.NewSeasonOffer)
            {
                UpdateState();
            }
        }
    }
}
