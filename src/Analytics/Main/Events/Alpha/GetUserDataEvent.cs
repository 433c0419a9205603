/*
 * Builds a system event for getting user data, setting only its id, name and category.
 */
namespace Analytics.Main.Events.Alpha
{
    public class GetUserDataEvent : MainAnalyticsEvent
    {
        public GetUserDataEvent()
        {
            EventId = "10.23";
            EventName = "get-user-data";
            EventCategory = "system";
        }
    }
}
