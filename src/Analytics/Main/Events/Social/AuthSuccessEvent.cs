// The game's own code, written from its callers: SocialLoginer sends it when a login ends with the friends loaded.
using SocialNetworks;

namespace Analytics.Main.Events.Social
{
    /// <summary>
    /// A login succeeded. The primary has no such event, so no id is known and none is set.
    /// </summary>
    public class AuthSuccessEvent : MainAnalyticsEvent
    {
        public AuthSuccessEvent(SocialNetworkId socialNetworkId, SocialLoginOrigin origin)
        {
            EventName = "auth-success";
            EventCategory = "system";
            EventLabel = socialNetworkId.ToString().ToLower();
            Screen = AuthOpenFormEvent.GetScreen(origin);
        }
    }
}
