/*
 * Builds the screen-view event for a lost bird target in a level; it carries no values.
 */
namespace Analytics.Main.Events.Match3.ClearField
{
    public class LostTargetScreenViewEvent : MainAnalyticsEvent
    {
        public LostTargetScreenViewEvent()
        {
            EventId = "3.5";
            EventName = "lost target";
            EventCategory = "screen view";
            EventLabel = "bird";
            Screen = "level";
        }
    }
}
