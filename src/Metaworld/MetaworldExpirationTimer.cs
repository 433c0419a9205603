/*
 * Shows the time left on the metaworld. It subscribes to the controller's tick and end events in
 * Start and unsubscribes in OnDestroy. It draws the current value right away so the text is filled
 * before the first tick.
 */
using System;
using UnityEngine;
using Zenject;

namespace Metaworld
{
	public class MetaworldExpirationTimer : MonoBehaviour
	{
		[Inject]
		private IMetaworldController _metaworldController;
		
		[SerializeField]
		private TextMeshController _timer;
		
		private void Start()
		{
			_metaworldController.OnExpirationTimerEnded += OnTimerEnded;
			_metaworldController.OnExpirationTimerTicked += OnTimerTicked;
			OnTimerTicked(_metaworldController.GetExpirationTimerValue());
		}

		private void OnDestroy()
		{
			_metaworldController.OnExpirationTimerEnded -= OnTimerEnded;
			_metaworldController.OnExpirationTimerTicked -= OnTimerTicked;
		}

		private void OnTimerTicked(int seconds)
		{
			// Seconds become a TimeSpan before formatting; for example, 3661 becomes 1 h 1 min 1
			// s.
			_timer.SetText(new TimeSpan(0, 0, seconds).FormatToTimer(TimerFormatType.DdHhMmOrHhMmSs));
		}

		private void OnTimerEnded()
		{
			
		}
	}
}
