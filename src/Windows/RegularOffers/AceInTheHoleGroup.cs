/*
 * Shows the ace-in-the-hole offer with a live countdown and closes the offers window when the time
 * runs out. The remaining time is StartDate plus 15 minutes minus the local clock. It is
 * recomputed every second by the coroutine and whenever the offers controller reports a saved data
 * change; that subscription is removed in OnDestroy.
 */
using System;
using System.Collections;
using Map;
using Payment;
using RegularOffers;
using RegularOffers.AceInTheHole;
using UnityEngine;
using Zenject;

namespace Windows.RegularOffers
{
	public class AceInTheHoleGroup : OneLotOfferGroup
	{
		[Inject] private readonly IRegularOffersController _regularOffersController;
		[Inject] private readonly IWindowsController _windowsController;
		[Inject] private readonly AceInTheHoleButton _aceInTheHoleButton;

		[SerializeField] private TextMeshController _timer;
		private TimeSpan _timeUntilEnd;
		private AceInTheHoleOfferController _controller;
		private AceInTheHoleOfferData _data;

		public override void Initialize(PopupWindowShowPlace callReason)
		{
			base.Initialize(callReason);
			_regularOffersController.OnSavedDataUpdated += UpdateTimer;
			_controller =
				_regularOffersController.GetOfferController<AceInTheHoleOfferController>(RegularOfferType.AceInTheHole);
			_data = _controller.Data;
			UpdateTimer();
			StartCoroutine(TimerCoroutine());
		}

		private void OnDestroy()
		{
			_regularOffersController.OnSavedDataUpdated -= UpdateTimer;
		}

		private void UpdateTimer()
		{
			// For example, StartDate 12:00:00 and now 12:10:30 leave 4:30; a zero or negative
			// result ends the coroutine loop.
			_timeUntilEnd = _data.StartDate.AddMinutes(15) -
			                DateTime.Now;
		}

		private IEnumerator TimerCoroutine()
		{
			// The countdown is recomputed from StartDate each tick; if time has already run out, the window closes
			// immediately.
			while (_timeUntilEnd.TotalSeconds > 0)
			{
				var timeUntilEndStr = _timeUntilEnd.FormatToTimer(TimerFormatType.DaysOrHhMmSs);
				_timer.SetText($"{(global::Language.LanguageController.GetText(LangElement.AceInTheHoleOfferWindowTimer))} {timeUntilEndStr}");
				// A realtime wait, so the countdown keeps its pace when the time scale changes.
				yield return new WaitForSecondsRealtime(1);
				UpdateTimer();
			}
			_windowsController.CloseWindow(WindowType.RegularOffers, true, false);
			// Refreshes the offer button's state once the window is closed.
			_aceInTheHoleButton.UpdateState();
		}
	}
}
