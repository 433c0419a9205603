// The game's own code, written from its caller: the auth window sends it when it opens. The fields follow the
// primary's auth-window event (MainAnalyticsController): the place the login was asked from as the screen.
using SocialNetworks;

namespace Analytics.Main.Events.Social
{
    /// <summary>
    /// The auth window is shown.
    /// </summary>
    public class AuthWindowScreenView : MainAnalyticsEvent
    {
        public AuthWindowScreenView(SocialLoginOrigin origin)
        {
            EventId = "10.24";
            EventName = "auth-window";
            EventCategory = "screen view";
            Screen = AuthOpenFormEvent.GetScreen(origin);
        }
    }
}
