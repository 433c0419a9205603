// The game's own code, written from its callers: SocialLoginer sends it once the friends who play are loaded.
using SocialNetworks;

namespace Analytics.Main.Events.Social
{
    /// <summary>
    /// The friends who play were loaded.
    /// </summary>
    public class GetFriendsInAppEvent : MainAnalyticsEvent
    {
        public GetFriendsInAppEvent(SocialNetworkId socialNetworkId, SocialLoginOrigin origin)
        {
            EventId = "10.21";
            EventName = "get-friends-in-app";
            EventCategory = "system";
            EventLabel = socialNetworkId.ToString().ToLower();
            Screen = AuthOpenFormEvent.GetScreen(origin);
        }
    }
}
