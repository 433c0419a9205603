/*
 * Countdown panel for the ace-in-the-hole offer, which lasts 15 minutes from the offer's start
 * date. Initialize computes the remaining time, subscribes to saved-data updates so the time is
 * recomputed, and starts a coroutine that redraws the timer every second. When time runs out, the
 * offers window closes and the ace-in-the-hole button refreshes.
 */
using Mitaro.TreasureHunters.GameStart.Events;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.RegularOffers;
using Mitaro.TreasureHunters.RegularOffers.AceInTheHole;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.RegularOffers
{
	public class AceInTheHoleGroup : OneLotOfferGroup
	{
        [Inject]
        private readonly IRegularOffersController _regularOffersController;
        [Inject]
        private readonly IWindowsController _windowsController;
        [Inject]
	    private readonly AceInTheHoleButton _aceInTheHoleButton;

		[SerializeField]
		private TextMeshController _timer;

        private TimeSpan _timeUntilEnd;
		private AceInTheHoleOfferController _controller;
		private AceInTheHoleOfferData _data;

        public AceInTheHoleGroup() { }

		public override void Initialize(PopupWindowShowPlace callReason)
		{
			base.Initialize(callReason);

		    _regularOffersController.OnSavedDataUpdated += UpdateTimer;
		    _controller = _regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
		    _data = _controller.Data;
            UpdateTimer();

            StartCoroutine(TimerCoroutine());
		}

        /// <summary>
        /// Removes the handler added in Initialize, so the controller stops calling into a
        /// destroyed group.
        /// </summary>
        void OnDestroy()
        {
            _regularOffersController.OnSavedDataUpdated -= UpdateTimer;
        }

        void UpdateTimer()
        {
            // Recomputing from the start date replaces the value counted down by the coroutine; an
            // offer started 10 minutes ago leaves 5 minutes.
            _timeUntilEnd = _data.StartDate.AddMinutes(15) - DateTime.Now;
        }

        IEnumerator TimerCoroutine()
        {
            // A remaining time that is already zero or below, as for an offer that expired before
            // opening, skips the loop and closes the window at once.
            while (_timeUntilEnd.TotalSeconds > 0.0)
            {
                var timeUntilEndStr = _timeUntilEnd.FormatToTimer();
                _timer.SetText(LanguageController.GetText(LangElement.AceInTheHoleOfferWindowTimer) + " " + timeUntilEndStr);

                yield return new WaitForSeconds(1.0F);
                _timeUntilEnd = _timeUntilEnd.Subtract(new TimeSpan(0, 0, 1));
            }

            _windowsController.CloseWindow(WindowType.RegularOffers, true, false);

            _aceInTheHoleButton.UpdateState();
        }
    }
}
