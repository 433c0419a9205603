/*
 * Shows the metaworld's remaining time. Start subscribes to the controller's tick and end events
 * and draws the current value at once. OnDestroy unsubscribes so the controller keeps no reference
 * to a destroyed label.
 */
using System;
using Mitaro.TreasureHunters.Metaworld.Events;
using Mitaro.TreasureHunters.Scenes;
using UnityEngine;
using Zenject;
using TimeSpan = System.TimeSpan;

namespace Mitaro.TreasureHunters.Metaworld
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
			// The seconds become a TimeSpan before formatting; for example, 90061 seconds is 1
			// day, 1 h, 1 min and 1 s.
			_timer.SetText(new TimeSpan(0, 0, seconds).FormatToTimer(TimerFormatType.DdHhMmOrHhMmSs));
		}

		private void OnTimerEnded()
		{
		}
	}
}
