/*
 * Builds the screen-view event for the bomb tile timer in a level, with no values set.
 */
namespace Analytics.Main.Events.Match3.ClearField
{
    public class TileTimerScreenViewEvent : MainAnalyticsEvent
    {
        public TileTimerScreenViewEvent()
        {
            EventId = "3.7";
            EventName = "tile timer";
            EventCategory = "screen view";
            EventLabel = "bomb";
            Screen = "level";
        }
    }
}
