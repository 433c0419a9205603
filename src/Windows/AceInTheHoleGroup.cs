/*
 * Ace in the Hole offer panel with a countdown. After the base offer setup it reads the offer data
 * and computes the time left in a fifteen-minute window that starts at the offer's start date. A
 * coroutine shows and decreases that time once per second. Whenever saved offer data updates, the
 * time is computed again from the clock. At zero the regular offers window closes and the map
 * button refreshes its state.
 */
using System;
using System.Collections;
using RegularOffers;
using UnityEngine;
using Zenject;
using RegularOffers.AceInTheHole;
using Language;

namespace Windows {
    public class AceInTheHoleGroup : OneLotOfferGroup
    {
        [Inject] private readonly IRegularOffersController _regularOffersController;
        [Inject] private readonly IWindowsController _windowsController;
        [Inject] private readonly Map.AceInTheHoleButton _aceInTheHoleButton;

        [SerializeField] private TextMeshController _timer;

        private TimeSpan _timeUntilEnd;

        private AceInTheHoleOfferController _controller;
        private AceInTheHoleOfferData _data;

        public override void Initialize(PopupWindowCallReason callReason) {
            base.Initialize(callReason);
            // The handler is removed in OnDestroy so the controller keeps no reference to this
            // panel after it is gone.
            _regularOffersController.OnSavedDataUpdated += UpdateTimer;
            _controller = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
            _data = _controller.Data;
            UpdateTimer();
            StartCoroutine(TimerCoroutine());
        }

        private void OnDestroy() {
            _regularOffersController.OnSavedDataUpdated -= UpdateTimer;
        }

        private void UpdateTimer() {
            // For example, a start of 12:00 with the clock at 12:05 leaves 10 minutes. A start
            // more than 15 minutes ago gives a negative span.
            _timeUntilEnd = _data.StartDate.AddMinutes(15) - DateTime.Now;
        }

        private IEnumerator TimerCoroutine() {
            // If the time has already run out, the loop is skipped and the window closes at once.
            while (_timeUntilEnd.TotalSeconds > 0) {
                string timeUntilEndStr = _timeUntilEnd.FormatToTimer();
                _timer.SetText($"{LanguageController.GetText(LangElement.AceInTheHoleOfferWindowTimer)} {timeUntilEndStr}");
                yield return new WaitForSeconds(1.0f);
                // Between data updates the time is counted down locally by one second per tick
                // rather than read again from the clock.
                _timeUntilEnd = _timeUntilEnd.Subtract(new TimeSpan(0, 0, 1));
            }
            _windowsController.CloseWindow(WindowType.RegularOffers, changeTimeScale: true);
            _aceInTheHoleButton.UpdateState();
        }
    }
}
