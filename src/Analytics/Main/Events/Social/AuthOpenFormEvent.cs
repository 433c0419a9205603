// The game's own code, written from its callers: SocialLoginer sends it when a network login is really
// attempted. Its fields follow the primary's auth-openform event (MainAnalyticsController): the network's
// short name as the label and the place the login was asked from as the screen.
using System.Text.RegularExpressions;
using SocialNetworks;

namespace Analytics.Main.Events.Social
{
    /// <summary>
    /// The login form of a network opens; the screen names the origin in words ("lives window").
    /// </summary>
    public class AuthOpenFormEvent : MainAnalyticsEvent
    {
        public AuthOpenFormEvent(SocialNetworkId socialNetworkId, SocialLoginOrigin origin)
        {
            EventId = "10.19";
            EventName = "auth-openform";
            EventCategory = "system";
            // "fb", "vk", "ok" or "none".
            EventLabel = socialNetworkId.ToString().ToLower();
            Screen = Regex.Replace(origin.ToString(), "(?<=[a-z])(?=[A-Z])", " ").ToLower();
        }
    }
}
