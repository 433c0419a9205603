/*
 * Map button for the temporal NewSeasonOffer. UpdateState shows the button only while the offer is
 * available and restarts the injected timer with the offer's remaining time. Ticks write the time
 * to the text, and the timer's end reruns UpdateState. Saved-data updates and purchases of this
 * offer also refresh the button. OnDestroy removes what Start subscribed.
 */
using System;
using Mitaro.TreasureHunters;
using Mitaro.TreasureHunters.Payment.Signals;
using Mitaro.TreasureHunters.TemporalOffers;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.RegularOffers;
using Mitaro.TreasureHunters.Windows.SeasonOffer;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map
{
    public class NewSeasonOfferButton : BaseAnchorButton
    {
        [Inject] private readonly IWindowsController _windowsController;
        [Inject] private readonly ITemporalOffersController _temporalOffersController;
        [Inject] private readonly ItemPurchaseSuccededSignal _itemPurchaseSuccededSignal;
        [Inject] private readonly Timer _timer;

        [SerializeField] private TextMeshController _timerText;

        public override void UpdateState()
        {
            var isOpen = _temporalOffersController.IsOfferAvailable(TemporalOfferType.NewSeasonOffer);
            gameObject.SetActive(isOpen);

            // Stops the timer on every update, so it never runs twice and also halts when the
            // offer closes.
            _timer.StopTimer();

            if(isOpen)
            {
                // Counts down from the offer's remaining time, taken from the temporal offers
                // controller.
                _timer.SetUp(_temporalOffersController.GetTimeUntilEnd(TemporalOfferType.NewSeasonOffer));
                _timer.StartTimer(OnTimerEnded, OnTimerTicked);
            }
        }

        void OnClick()
        {
            _windowsController.OpenWindow(WindowType.NewSeasonOffer,
                new SeasonOfferWindowParams(null, PopupWindowShowPlace.ButtonClick));
        }

        private void Start() {
            _temporalOffersController.OnSavedDataUpdated += UpdateState;
            _itemPurchaseSuccededSignal.Event += OnItemPurchaseSucceded;
            UpdateState();
        }

        private void OnTimerTicked(int value)
        {
            var result = new TimeSpan(0, 0, value).FormatToTimer(TimerFormatType.HhMmSs);
            _timerText.SetText(result);
        }

        private void OnTimerEnded()
        {
            // Rechecks availability when the countdown ends, which normally hides the button.
            UpdateState();
        }

        private void OnDestroy() {
            _temporalOffersController.OnSavedDataUpdated -= UpdateState;
            _itemPurchaseSuccededSignal.Event -= OnItemPurchaseSucceded;
            _timer.StopTimer();
        }

        private void OnItemPurchaseSucceded(PurchaseData purchaseData)
        {
            // Only a purchase of this offer type triggers a refresh.
            if (purchaseData.Type == ShopItemType.NewSeasonOffer)
            {
                UpdateState();
            }
        }
    }
}
