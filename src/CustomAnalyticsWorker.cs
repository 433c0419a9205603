/*
 * Analytics worker that sets up the shared EventTracker singleton when it is constructed. Each
 * object it is given is then sent as that object's JSON string.
 */
using System.Collections.Generic;
using UnityEngine;

public class CustomAnalyticsWorker : IAnalyticsWorker
{
    public CustomAnalyticsWorker(CustomWorkerAnalyticsInitData data)
    {
        // From the init data, only analyticsID is used. The URLs and sizes are fixed here and set
        // again on the properties below.
        MobileEventTracker.Configuration config = new MobileEventTracker.Configuration(data.analyticsID, "1.0", 0, 10, true, "http://events.example/packet", "http://events.example/in", false);
        config.PacketUrl = "http://events.example/packet";
        config.SingleUrl = "http://events.example/in";
        config.SessionDuration = 10;
        config.MaxPackageSize = 10;
        config.UseSyncWebRequests = false;
        config.IsDebug = false;
        EventTracker.Instance.Configuration = config;
    }

    /// <summary>
    /// Sends each object's JSON as one string through EventTracker.Instance.Send.
    /// </summary>
    public void SendObject(IAnalycicsObject @object)
    {
        Dictionary<string, object> dictionary = @object.ToDictionary();
        string arg = dictionary["event_id"].ToString();
        string text = @object.ToJsonString();
        EventTracker.Instance.Send(text);
    }
}
