/*
 * Shows the countdown for the Ace in the Hole offer, which ends 15 minutes after the offer's saved
 * start time, and closes the offers window when the time runs out. Initialize works out the
 * remaining time, and a coroutine redraws it and takes one second off each second. Each saved-data
 * update recomputes the time from the start time.
 */
using System;
using System.Collections;
using Languages;
using Map_Legacy;
using RegularOffers;
using UnityEngine;
using Utils.Extensions;
using Zenject;

namespace Windows_Legacy.RegularOffers
{
	public class AceInTheHoleGroup : OneLotOfferGroup
	{
		[Inject]
		private readonly IRegularOffersController _regularOffersController;
		[Inject]
		private readonly  AceInTheHoleButton _aceInTheHoleButton;
		
		[SerializeField] private TextMeshController _timer;

		private TimeSpan _timeUntilEnd;
		private Models.Roots.Players.Offers.Classic.AceInTheHole.AceInTheHoleOfferModel _data;

		public override void Initialize(PopupWindowShowPlace callReason)
		{
			base.Initialize(callReason);
			_regularOffersController.OnSavedDataUpdated += UpdateTimer;
			_data = Models.Model.Root.Player.Offers.ClassicOffers.AceInTheHole;
			UpdateTimer();
			StartCoroutine(TimerCoroutine());
		}

		private void OnDestroy()
		{
			_regularOffersController.OnSavedDataUpdated -= UpdateTimer;
		}

		private void UpdateTimer()
		{
			// Example: a start of 12:00 and a current time of 12:05 leave 10 minutes. A start 15
			// or more minutes in the past gives zero or a negative value.
			_timeUntilEnd = _data.DateOfStart.AddMinutes(15) - DateTime.Now;
		}

		private IEnumerator TimerCoroutine()
		{
			// With no time left at the first check, the label is never set and the window closes
			// at once.
			while (_timeUntilEnd.TotalSeconds > 0)
			{
				var timeUntilEndStr = _timeUntilEnd.FormatToTimer(TimerFormatType.DaysOrHhMmSs);
				_timer.SetText(Localization.GetText(LocalizationStringId.AceInTheHoleOfferWindowTimer) + " " + timeUntilEndStr);
				yield return new WaitForSeconds(1);
				_timeUntilEnd = _timeUntilEnd.Subtract(new TimeSpan(0, 0, 1));
			}
			
			WindowsManager.CloseWindow(WindowType.RegularOffers, true, false);
			_aceInTheHoleButton.UpdateState();
		}
	}
}
