// The rewrite's countdown (no file of the project held it), written from its callers: new Timer(), Setup(time left),
// Start(onEnded, onTicked(seconds left)), Stop(). It counts as the primary's global Timer does, without the primary's
// coroutine holder: it runs on the coroutine runner of the current scene. (The primary's global Timer hides this one
// in files that only import Utils; they name it Utils.Timer.)
using System;
using System.Collections;
using UnityEngine;
using Utils.Extensions.Coroutines;

namespace Utils
{
    public class Timer
    {
        private Coroutine _coroutine;
        private int _secondsLeft;

        public void Setup(TimeSpan timeLeft)
        {
            Stop();
            _secondsLeft = (int) timeLeft.TotalSeconds;
        }

        /// <summary>
        /// Stops a running countdown first, so two never count together.
        /// </summary>
        public void Start(Action onEnded, Action<int> onTicked)
        {
            Stop();
            _coroutine = CoCount(onEnded, onTicked).Execute(ExecutingSpace.Local);
        }

        public void Stop()
        {
            if (_coroutine != null)
            {
                _coroutine.StopExecuting(ExecutingSpace.Local);
                _coroutine = null;
            }
        }

        /// <summary>
        /// Counts down before each one-second wait: from 3 it ticks 2 at once, 1 after 1 s, 0 after 2 s, and ends
        /// after 3 s.
        /// </summary>
        private IEnumerator CoCount(Action onEnded, Action<int> onTicked)
        {
            while (_secondsLeft > 0)
            {
                _secondsLeft--;
                if (onTicked != null)
                    onTicked(_secondsLeft);
                yield return new WaitForSeconds(1f);
            }
            _coroutine = null;
            if (onEnded != null)
                onEnded();
        }
    }
}
