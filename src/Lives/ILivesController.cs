/*
 * Declares the lives contract: callers add or remove lives, read the timer and the count, add
 * unlimited periods, subscribe through settable Action properties, and call UpdateDataBeforePause
 * before a pause and UpdateDataAfterUnpause after it.
 */
using System;

namespace Lives
{
	public interface ILivesController
	{
		Action            OnLivesCountChanged       { get; set; }
		Action<int>       OnTimerTicked             { get; set; }
		Action<LivesTimerType>       OnLivesTimerTypeChanged     { get; set; }

		void IncreaseLives   (int count);
		void DecreaseLives   ();
		int  GetTimer        ();
		int  GetLivesCount   ();
		int  GetSecondsUntilFullLives ();
		bool IsUnlimitedLives();
		void AddUnlimitedLivesPeriod (int seconds);
		void UpdateDataBeforePause  ();
		void UpdateDataAfterUnpause ();
	}

	public enum LivesTimerType
	{
		Limited,
		Unlimited
	}
}
