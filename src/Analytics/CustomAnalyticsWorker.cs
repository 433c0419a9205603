/*
 * Wraps the shared EventTracker. Constructing the worker installs a fixed configuration on
 * EventTracker.Instance, replacing the tracker's configuration for every sender, and SendObject
 * forwards each event as its JSON string.
 */
namespace Analytics
{
    public class CustomAnalyticsWorker : IAnalyticsWorker
    {
        public CustomAnalyticsWorker(CustomWorkerAnalyticsInitData data)
        {
            MobileEventTracker.Configuration config = new MobileEventTracker.Configuration("1.0", 0, 10, true, "http://analytics.example/packet", "http://analytics.example/in", false);
            config.PacketUrl = "http://analytics.example/packet";
            config.SingleUrl = "http://analytics.example/in";
            config.SessionDuration = 10;
            config.MaxPackageSize = 10;
            config.UseSyncWebRequests = false;
            config.IsDebug = false;
            EventTracker.Instance.Configuration = config;
        }

        /// <summary>
        /// Serialization is left to the event's ToJsonString; the tracker receives only the string.
        /// </summary>
        public void SendObject(IAnalyticsEvent @object)
        {
            EventTracker.Instance.Send(@object.ToJsonString());
        }
    }

    public class CustomWorkerAnalyticsInitData
    {
        public string SingleUrl;
        public string PackageUrl;
        public int MaxPackageSize;
        public int SessionDuration;
    }
}
