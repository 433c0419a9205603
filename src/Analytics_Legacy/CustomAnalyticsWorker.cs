/*
 * Worker that configures the process-wide event tracker with fixed endpoints and batching settings
 * when it is constructed. It sends each event as its JSON string. Constructing another worker
 * replaces the tracker's configuration for every sender that uses it.
 */
using MobileEventTracker;

namespace Analytics_Legacy
{
    public class CustomAnalyticsWorker : IAnalyticsWorker
    {
        public CustomAnalyticsWorker(CustomWorkerAnalyticsInitData data)
        {
            var config = new Configuration
            {
                PacketUrl = "http://events.example/packet",
                SingleUrl = "http://events.example/in",
                SessionDuration = 10,
                MaxPackageSize = 10,
                UseSyncWebRequests = false,
                IsDebug = false
            };

            EventTracker.Instance.Configuration = config;
        }

        public void SendObject(IAnalyticsEvent @object)
        {
            // Relies on each event's ToJsonString, so subclass overrides of ToDictionary reach the
            // tracker.
            EventTracker.Instance.Send(@object.ToJsonString());
        }
    }
}
