// The game's own code, written from its callers: SocialLoginer sends it when a network login is really
// attempted. The social events' fields follow the primary's auth events (MainAnalyticsController): the network's
// short name or the error as the label and the place the login was asked from as the screen.
using System.Text.RegularExpressions;
using SocialNetworks;

namespace Analytics.Main.Events.Social
{
    /// <summary>
    /// The login form of a network opens.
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
            Screen = GetScreen(origin);
        }

        /// <summary>
        /// The origin in words, as the social events' screen: LivesWindow gives "lives window".
        /// </summary>
        public static string GetScreen(SocialLoginOrigin origin)
        {
            return Regex.Replace(origin.ToString(), "(?<=[a-z])(?=[A-Z])", " ").ToLower();
        }
    }
}
