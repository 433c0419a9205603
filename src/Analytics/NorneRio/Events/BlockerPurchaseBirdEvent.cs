/*
 * Defines a fixed analytics event whose id, metric key, name, category and label are all set in
 * the constructor.
 */
namespace Analytics.NorneRio.Events
{
    public class BlockerPurchaseBirdEvent : NorneRioAnalyticsEventWithNearby
    {
        public BlockerPurchaseBirdEvent()
        {
            EventId = "7.4";
            MetricKey = 11;
            EventName = "blocker";
            EventCategory = "purchase";
            EventLabel = "bird";
        }
    }
}
