// The game's own code, written from its callers: SocialLoginer sends it when a login ends without success.
using SocialNetworks;

namespace Analytics.Main.Events.Social
{
    /// <summary>
    /// A login failed; the label is the failure's text.
    /// </summary>
    public class AuthFailEvent : MainAnalyticsEvent
    {
        public AuthFailEvent(string text, SocialLoginOrigin origin)
        {
            EventId = "10.20";
            EventName = "auth-fail";
            EventCategory = "system";
            EventLabel = text;
            Screen = AuthOpenFormEvent.GetScreen(origin);
        }
    }
}
