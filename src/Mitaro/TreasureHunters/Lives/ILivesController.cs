/*
 * Holds a lives count, a timer and an unlimited-lives period added in seconds. Count changes,
 * timer ticks and Limited/Unlimited switches reach listeners through settable Action properties,
 * and two hooks handle pause and unpause.
 */
using System;

namespace Mitaro.TreasureHunters.Lives {
	public interface ILivesController {
		Action OnLivesCountChanged { get; set; }
		Action<int> OnTimerTicked { get; set; }
		Action<LivesTimerType> OnLivesTimerTypeChanged { get; set; }

		void IncreaseLives (int count);
		void DecreaseLives ();

		int GetTimer ();
		int GetLivesCount ();
		int GetSecondsUntilFullLives ();

		bool IsUnlimitedLives ();
		void AddUnlimitedLivesPeriod (int seconds);

		void UpdateDataBeforePause ();
		void UpdateDataAfterUnpause ();
	}

	public enum LivesTimerType {
		Limited, Unlimited
	}
}
