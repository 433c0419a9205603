/*
 * Runs a per-second countdown as a coroutine on the injected AsyncProcessor. SetUp stops any run
 * and sets the remaining seconds. StartTimer then restarts the coroutine, which decrements
 * TimerValue and reports it through OnTimerTicked. Once TimerValue reaches zero, it calls
 * OnTimerEnded. Callers must set the value before starting, because StartTimer does not set it.
 */
using System;
using System.Collections;
using UnityEngine;

public class Timer
{
    private readonly AsyncProcessor _asyncProcessor;

    private Coroutine _timerCoroutine;

    public Action OnTimerEnded;

    public Action<int> OnTimerTicked;

    public int TimerValue;

    public Timer(AsyncProcessor asyncProcessor)
    {
        _asyncProcessor = asyncProcessor;
    }

    public void StartTimer(Action onTimerEnded, Action<int> onTimerTicked)
    {
        OnTimerEnded = onTimerEnded;
        OnTimerTicked = onTimerTicked;

        StartTimer();
    }

    public void StartTimer()
    {
        // Stopping first keeps two coroutines from decrementing the same TimerValue.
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
    
    public void SetUp (DateTime startTimerTime, int duration, bool isUtc)
    {
        var dateNow = isUtc ? DateTime.UtcNow : DateTime.Now;
        StopTimer();
        // Remaining seconds are start + duration minus now: started 50 s ago with duration 60
        // gives 10. An end already past gives zero or less, and the coroutine then ends at once.
        TimerValue = (int)startTimerTime.AddSeconds(duration).Subtract(dateNow).TotalSeconds;
    }

    public void SetUp(TimeSpan timeUntilEnd)
    {
        StopTimer();
        TimerValue = (int)timeUntilEnd.TotalSeconds;
    }

    private IEnumerator TimerCoroutine()
    {
        // With TimerValue 3, the ticks report 2, 1 and 0, each followed by a one-second wait, and
        // then OnTimerEnded fires.
        while (TimerValue > 0)
        {
            TimerValue--;
            InvokeOnTimerTickedEvent();
            yield return new WaitForSeconds(1.0f);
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
