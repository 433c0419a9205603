/*
 * Declares analytics contracts: send an event or a Func that builds one, and a native adapter
 * taking JSON strings.
 */
using System;

namespace Analytics
{
    public enum AnalyticsEventType
    {
        Main,
        NorneRio
    }

    public interface IAnalyticsSender
    {
        void SendEvent(IAnalyticsEvent analyticsEvent);
        void SendEventAsync(Func<IAnalyticsEvent> createEvent);
    }

    public interface INativePluginAdapter
    {
        void Send(string jsonString);
    }
}
