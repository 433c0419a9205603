// Stand-in for the AppsFlyer SDK for Unity (global static class AppsFlyer). No data leaves the machine:
// init and setAppID keep the keys, and every trackRichEvent call is recorded in AppsFlyer.TrackedEvents,
// where a test can read it.
using System.Collections.Generic;

public static class AppsFlyer
{
    /// <summary>Every event the game tracked, in order (read by tests).</summary>
    public static readonly List<KeyValuePair<string, Dictionary<string, string>>> TrackedEvents =
        new List<KeyValuePair<string, Dictionary<string, string>>>();

    public static string DevKey { get; private set; }
    public static string AppId { get; private set; }

    public static void init(string devKey)
    {
        DevKey = devKey;
    }

    public static void setAppID(string appId)
    {
        AppId = appId;
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        TrackedEvents.Add(new KeyValuePair<string, Dictionary<string, string>>(eventName, eventValues));
    }
}
