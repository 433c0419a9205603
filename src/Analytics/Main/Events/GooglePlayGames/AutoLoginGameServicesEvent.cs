/*
 * Builds the game-services auto-login event; the constants supply the label values start, success
 * and fail.
 */
namespace Analytics.Main.Events.GooglePlayGames
{
    public class AutoLoginGameServicesEvent : MainAnalyticsEvent
    {
        public const string START = "start";
        public const string SUCCESS = "success";
        public const string FAIL = "fail";

        public AutoLoginGameServicesEvent(string eventLabel, bool isFirstLogin)
        {
            EventId = "10.39";
            EventName = "auto login game services";
            EventCategory = "system";
            // A first login is encoded as 1 and any later login as 0.
            EventValue = isFirstLogin ? 1 : 0;
            EventLabel = eventLabel;
            Screen = "game services";
        }
    }
}
