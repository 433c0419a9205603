// Stand-in for the MobileEventTracker analytics SDK: its Configuration (namespace MobileEventTracker;
// the IConfigurable interface is in src/MobileEventTracker) and the shared EventTracker (global
// namespace, as src/Analytics/CustomAnalyticsWorker.cs names it without a using). Nothing is sent over
// the network: each Send is recorded, with the configuration in force, in EventTracker.SentEvents,
// where a test can read it.
using System.Collections.Generic;

namespace MobileEventTracker
{
    public class Configuration
    {
        public string Version;
        public int SessionDuration;
        public int MaxPackageSize;
        public bool UseSyncWebRequests;
        public string PacketUrl;
        public string SingleUrl;
        public bool IsDebug;

        public Configuration(string version, int sessionDuration, int maxPackageSize, bool useSyncWebRequests,
            string packetUrl, string singleUrl, bool isDebug)
        {
            Version = version;
            SessionDuration = sessionDuration;
            MaxPackageSize = maxPackageSize;
            UseSyncWebRequests = useSyncWebRequests;
            PacketUrl = packetUrl;
            SingleUrl = singleUrl;
            IsDebug = isDebug;
        }
    }
}

public class EventTracker : MobileEventTracker.IConfigurable
{
    private static readonly EventTracker _instance = new EventTracker();

    /// <summary>Every event sent, as (single-event url in force, JSON text), in order (read by tests).</summary>
    public static readonly List<KeyValuePair<string, string>> SentEvents = new List<KeyValuePair<string, string>>();

    public static EventTracker Instance
    {
        get { return _instance; }
    }

    public MobileEventTracker.Configuration Configuration { get; set; }

    private EventTracker()
    {
    }

    public void Send(string json)
    {
        SentEvents.Add(new KeyValuePair<string, string>(Configuration != null ? Configuration.SingleUrl : null, json));
    }
}
