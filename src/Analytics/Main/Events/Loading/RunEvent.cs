/*
 * Builds the system run event for the loading screen, with no label or values.
 */
namespace Analytics.Main.Events.Loading
{
    public class RunEvent : MainAnalyticsEvent
    {
        public RunEvent()
        {
            EventId = "1.1";
            EventName = "run";
            EventCategory = "system";
            Screen = "loading";
        }
    }
}
