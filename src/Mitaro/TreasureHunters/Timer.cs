/*
 * A countdown in whole seconds, run as a coroutine on the supplied AsyncProcessor. SetUp fills
 * TimerValue with the seconds remaining and stops any running countdown. StartTimer then restarts
 * the coroutine, which reports each second to OnTimerTicked and calls OnTimerEnded once the value
 * reaches zero.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Mitaro.TreasureHunters
{
  public class Timer
  {
    private readonly AsyncProcessor _asyncProcessor;

    public Action OnTimerEnded;
    public Action<Int32> OnTimerTicked;
    public Int32 TimerValue;

    private Coroutine _timerCoroutine;

    public Timer(AsyncProcessor asyncProcessor)
    {
      _asyncProcessor = asyncProcessor;
    }

    public void StartTimer(Action onTimerEnded, Action<Int32> onTimerTicked)
    {
      OnTimerEnded = onTimerEnded;
      OnTimerTicked = onTimerTicked;
      StartTimer();
    }

    public void StartTimer()
    {
      // Stopping first keeps two coroutines from decrementing the same value.
      StopTimer();
      _timerCoroutine = _asyncProcessor.StartCoroutine(TimerCoroutine());
    }

    public void StopTimer()
    {
      if (_timerCoroutine != null && _asyncProcessor != null)
      {
        _asyncProcessor.StopCoroutine(_timerCoroutine);
      }
    }

    public void SetUp(DateTime startTimerTime, Int32 duration, Boolean isUtc)
    {
      var now = isUtc ? DateTime.UtcNow : DateTime.Now;
      StopTimer();
      // Seconds left is the start plus the duration, minus now. A timer started 50 s ago with a 60
      // s duration gives 10. An end time already passed gives a negative value, so the coroutine
      // ends at once without ticking.
      TimerValue = (Int32)(startTimerTime.AddSeconds(duration) - now).TotalSeconds;
    }

    public void SetUp(TimeSpan timeUntilEnd)
    {
      StopTimer();
      // The cast drops the fraction, so 9.8 s becomes 9.
      TimerValue = (Int32)timeUntilEnd.TotalSeconds;
    }

    private IEnumerator TimerCoroutine()
    {
      while (TimerValue > 0)
      {
        // The value is decremented before the tick and the wait. Starting at 3 reports 2 at once,
        // then 1 and 0 a second apart, and the timer ends about three seconds after it starts.
        TimerValue--;
        InvokeOnTimerTickedEvent();
        yield return new WaitForSeconds(1f);
      }
      if (OnTimerEnded != null)
      {
        OnTimerEnded();
      }
    }

    private void InvokeOnTimerTickedEvent()
    {
      if (OnTimerTicked != null)
      {
        OnTimerTicked(TimerValue);
      }
    }
  }
}
