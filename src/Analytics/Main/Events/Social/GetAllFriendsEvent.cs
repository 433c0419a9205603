// The game's own code, written from its callers: SocialLoginer sends it once all the friends are loaded.
using SocialNetworks;

namespace Analytics.Main.Events.Social
{
    /// <summary>
    /// All the friends were loaded.
    /// </summary>
    public class GetAllFriendsEvent : MainAnalyticsEvent
    {
        public GetAllFriendsEvent(SocialNetworkId socialNetworkId, SocialLoginOrigin origin)
        {
            EventId = "10.22";
            EventName = "get-all-friends";
            EventCategory = "system";
            EventLabel = socialNetworkId.ToString().ToLower();
            Screen = AuthOpenFormEvent.GetScreen(origin);
        }
    }
}
