/*
 * Turns analytics events into JSON strings and passes them to the native plugin adapter, logging
 * each one first when logging is enabled in the config. SendEvent does all of this on the calling
 * thread. SendEventAsync builds and serializes the event on a background thread through UniRx,
 * then delivers the string on the main thread.
 */
using System;
using System.Text;
using Configs;
using UniRx;

namespace Analytics
{
    public class AnalyticsSender : IAnalyticsSender
    {
        private readonly INativePluginAdapter _nativePluginAdapter;

        public AnalyticsSender(INativePluginAdapter nativePluginAdapter)
        {
            _nativePluginAdapter = nativePluginAdapter;
        }

        public void SendEvent(IAnalyticsEvent analyticsEvent)
        {
            string jsonString = analyticsEvent.ToJsonString();
            if (Config.IsLoggingEnabled)
            {
                LogEvent(analyticsEvent, jsonString);
            }
            _nativePluginAdapter.Send(jsonString);
        }

        public void SendEventAsync(Func<IAnalyticsEvent> createEvent)
        {
            // The event factory and the serialization run off the main thread, and
            // ObserveOnMainThread brings only the adapter call back to the main thread.
            Observable.Start(() =>
            {
                var analyticsEvent = createEvent();
                var jsonString = analyticsEvent.ToJsonString();
                if (Config.IsLoggingEnabled)
                {
                    LogEvent(analyticsEvent, jsonString);
                }
                return jsonString;
            })
            .ObserveOnMainThread()
            .Subscribe(jsonString => { _nativePluginAdapter.Send(jsonString); });
        }

        private static void LogEvent(IAnalyticsEvent analyticsEvent, string jsonString)
        {
            // Events that are not AnalyticsEvent instances are not logged, but both callers still
            // send them.
            var @event = analyticsEvent as AnalyticsEvent;
            if (@event == null)
            {
                return;
            }
            var sb = new StringBuilder();
            sb.Append(
                string.Format("[{0}]: {1}. {2}, {3}", analyticsEvent is NorneRio.NorneRioAnalyticsEvent ? AnalyticsEventType.NorneRio : AnalyticsEventType.Main, @event.EventId, @event.EventName,
                    @event.EventCategory));
            if (!string.IsNullOrEmpty(@event.EventLabel))
            {
                sb.Append(", " + @event.EventLabel);
            }
            sb.Append("\n" + jsonString);
            Log.Info(sb.ToString, LogContext.Analytics);
        }
    }
}
