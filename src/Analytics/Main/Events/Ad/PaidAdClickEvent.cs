/*
 * Builds the analytics event for starting a paid ad video, with fixed fields and a count of 3.
 */
namespace Analytics.Main.Events.Ad
{
    public class PaidAdClickEvent : MainAnalyticsEvent
    {
        public PaidAdClickEvent()
        {
            EventId = "10.29";
            EventName = "paid ad";
            EventCategory = "click";
            EventLabel = "start video";
            Screen = "unity ads";
            EventCount = 3;
        }
    }
}
