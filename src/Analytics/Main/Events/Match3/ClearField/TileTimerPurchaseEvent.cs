/*
 * Builds the purchase event for the bomb tile timer, with a fixed EventValue of 3 and no coin
 * amount.
 */
namespace Analytics.Main.Events.Match3.ClearField
{
    public class TileTimerPurchaseEvent : MainAnalyticsEvent
    {
        public TileTimerPurchaseEvent()
        {
            EventId = "3.8";
            EventName = "tile timer";
            EventCategory = "purchase";
            EventLabel = "bomb";
            Screen = "level";
            EventValue = 3;
        }
    }
}
