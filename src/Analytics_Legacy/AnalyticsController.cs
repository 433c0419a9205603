/*
 * Base analytics controller that sends each event to every worker in _workers. Subclasses fill
 * that list. An event is sent at once when a device ID is known. Otherwise a coroutine waits up to
 * three seconds for the ID, copies it into the event if it arrives, and sends the event either
 * way.
 */
using System.Collections;
using System.Collections.Generic;
using Devices;
using UnityEngine;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Analytics_Legacy
{
    public abstract class AnalyticsController : IInitializable
    {
        /// <summary>
        /// Starts empty; an event sent while it is empty goes nowhere.
        /// </summary>
        protected List<IAnalyticsWorker> _workers = new List<IAnalyticsWorker>();

        protected abstract LogContext GetLogContext();

        protected abstract void LogEvent<T>(T @event) where T : AnalyticsEvent;

        public virtual void Initialize()
        {
        }

        protected void SendEvent<T>(T @event) where T : AnalyticsEvent
        {
            if (!string.IsNullOrEmpty(Device.Id))
            {
                SendEventImpl(@event);
            }
            else
            {
                CoTryWaitForAndroidIdAndSend(@event).Execute(ExecutingSpace.Global);
            }
        }

        private IEnumerator CoTryWaitForAndroidIdAndSend<T>(T @event) where T : AnalyticsEvent
        {
            float timer = 0f;
            // The timer sums frame delta time, so at 60 fps the wait lasts about 180 frames.
            while (string.IsNullOrEmpty(Device.Id) && timer < 3f)
            {
                timer += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }

            if (!string.IsNullOrEmpty(Device.Id))
            {
                // Only this waiting path writes AndroidId; the immediate path keeps whatever the
                // filler set.
                @event.AndroidId = Device.Id;
            }

            SendEventImpl(@event);
        }

        private void SendEventImpl<T>(T @event) where T : AnalyticsEvent
        {
            foreach (var worker in _workers)
            {
                worker.SendObject(@event);
            }
        }

    }
}
