/*
 * Builds the system event logged on the loading screen for initialising game services.
 */
namespace Analytics.Main.Events.Loading
{
    public class InitGameServicesEvent : MainAnalyticsEvent
    {
        public InitGameServicesEvent()
        {
            EventId = "1.6";
            EventName = "init-game_services";
            EventCategory = "system";
            Screen = "loading";
        }
    }
}
