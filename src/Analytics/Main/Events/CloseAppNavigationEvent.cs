namespace Analytics.Main.Events
{
    /// <summary>
    /// Sent when the app is closed from the settings screen.
    /// </summary>
    public class CloseAppNavigationEvent : MainAnalyticsEvent
    {
        public CloseAppNavigationEvent()
        {
            EventId = "10.11";
            EventName = "close app";
            EventCategory = "navigation";
            Screen = "settings";
        }
    }
}
