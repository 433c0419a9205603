/*
 * Map button for the Ace in the Hole offer that stays visible only while the offer is available
 * and counts down its remaining time. UpdateState reads the offer controller and data, shows or
 * hides the button and restarts a one-second countdown; when the countdown runs out it calls
 * UpdateState again, and saved-data updates recompute the remaining time.
 */
using System;
using Map.Levels;
using Map.Levels.Events;
using RegularOffers;
using RegularOffers.AceInTheHole;
using UnityEngine;
using Windows;
using Windows.RegularOffers;
using Zenject;

namespace Map
{
    public class AceInTheHoleButton : BaseAnchorButton
    {
        [Inject]
        private readonly IWindowsController _windowsController;

        [Inject]
        private readonly IRegularOffersController _regularOffersController;

        [SerializeField]
        private TextMeshController _timer;

        private AceInTheHoleOfferController _controller;
        private AceInTheHoleOfferData _data;
        private TimeSpan _timeUntilEnd;

        public override void UpdateState()
        {
            _controller = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
            _data = _controller.Data;
            bool isAvailable = _controller.IsOfferAvailable();
            // Stops any running countdown so repeated calls do not run two at once.
            StopAllCoroutines();
            gameObject.SetActive(isAvailable);
            if (isAvailable)
            {
                UpdateTimer();
                StartCoroutine(TimerCoroutine());
            }
        }

        private void Awake()
        {
            _regularOffersController.OnSavedDataUpdated += UpdateTimer;
        }

        private void OnDestroy()
        {
            _regularOffersController.OnSavedDataUpdated -= UpdateTimer;
        }

        private void Start()
        {
            UpdateState();
        }

        private void UpdateTimer()
        {
            // The offer lasts 15 minutes from its start in local time: started at 10:00 and
            // checked at 10:05:30 leaves 9:30.
            _timeUntilEnd = _data.StartDate.AddMinutes(15) - DateTime.Now;
        }

        private System.Collections.IEnumerator TimerCoroutine()
        {
            while (_timeUntilEnd.TotalSeconds > 0)
            {
                string timeUntilEndStr = _timeUntilEnd.FormatToTimer(TimerFormatType.DaysOrHhMmSs);
                _timer.SetText(timeUntilEndStr);
                yield return new WaitForSeconds(1);
                // Counts down locally between resyncs from UpdateTimer instead of reading the
                // clock each second.
                _timeUntilEnd = _timeUntilEnd.Subtract(new TimeSpan(0, 0, 1));
            }
            UpdateState();
        }

        private void OnClick()
        {
            _windowsController.OpenWindow(WindowType.RegularOffers,
                new RegularOffersWindowParams(RegularOfferType.AceInTheHole, null, PopupWindowShowPlace.LevelClick));
        }
    }
}
