/*
 * Map button for the AceInTheHole regular offer. UpdateState fetches the offer controller and its
 * data, and shows the button only while the offer is available. When available, it restarts a
 * once-per-second countdown that writes the remaining time to the text. When the countdown reaches
 * zero, UpdateState runs again. Saved-data updates recompute the remaining time that the running
 * countdown reads.
 */
using System;
using System.Collections;
using Mitaro.TreasureHunters.RegularOffers;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.RegularOffers;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Map
{
    public class AceInTheHoleButton : BaseAnchorButton
    {
        [Inject] private readonly IWindowsController _windowsController;
        [Inject] private readonly IRegularOffersController _regularOffersController;

        [SerializeField] private TextMeshController _timer;

        private TimeSpan _timeUntilEnd;

        AceInTheHoleOfferController _controller;
        AceInTheHoleOfferData _data;

        public override void UpdateState()
        {
            _controller = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
            _data = _controller.Data;

            var isOfferAvailable = _controller.IsOfferAvailable();

            // Stops any earlier countdown so that repeated calls never run two timers at once.
            StopAllCoroutines();
            gameObject.SetActive(isOfferAvailable);

            if (isOfferAvailable)
            {
                UpdateTimer();
                StartCoroutine(TimerCoroutine());
            }
        }

        private void Awake() {
            // Paired with the unsubscribe in OnDestroy.
            _regularOffersController.OnSavedDataUpdated += UpdateTimer;
        }

        private void OnDestroy() {
            _regularOffersController.OnSavedDataUpdated -= UpdateTimer;
        }

        private void Start()
        {
            UpdateState();
        }

        private void UpdateTimer() {
            // The offer lasts 15 minutes from StartDate, measured against local time. A start at
            // 10:00 checked at 10:05 leaves 10 minutes.
            _timeUntilEnd = _data.StartDate.AddMinutes(15) - DateTime.Now;
        }

        IEnumerator TimerCoroutine()
        {
            // Subtracts one second per tick instead of rereading the clock. Once the span is zero
            // or less, UpdateState decides whether to hide the button.
            while (_timeUntilEnd.TotalSeconds > 0)
            {
                var timeUntilEndStr = _timeUntilEnd.FormatToTimer(TimerFormatType.DaysOrHhMmSs);
                _timer.SetText(timeUntilEndStr);
                yield return new WaitForSeconds(1);
                _timeUntilEnd = _timeUntilEnd.Subtract(new TimeSpan(0, 0, 1));
            }

            UpdateState();
        }

        void OnClick()
        {
            _windowsController.OpenWindow(WindowType.RegularOffers,
                new RegularOffersWindowParams(RegularOfferType.AceInTheHole, null, PopupWindowShowPlace.LevelClick));
        }
    }
}
