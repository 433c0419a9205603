// The game's own code, written from its callers: AnalyticsInstaller binds it as the INativePluginAdapter
// that AnalyticsSender hands each serialized event to.
namespace Analytics
{
    /// <summary>
    /// Sends an event's JSON through the mobile event tracker plugin, as CustomAnalyticsWorker does.
    /// </summary>
    public class MobileEventTrackerAdapter : INativePluginAdapter
    {
        public void Send(string jsonString)
        {
            EventTracker.Instance.Send(jsonString);
        }
    }
}
