/*
 * Re-evaluates friend achievements once the app-friends list finishes loading. Each
 * GetAppFriendsFinishedEvent calls CheckFriends, whatever outcome the event carries.
 */
using Mitaro.TreasureHunters.Social.Events;

namespace Mitaro.TreasureHunters.GPG.Achievements.EventHandlers
{
    public class GetAppFriendsFinishedEventHandler : IEventHandler<GetAppFriendsFinishedEvent>
    {
        private readonly IAchievementsHandler _achievementsHandler;

        public GetAppFriendsFinishedEventHandler(IAchievementsHandler achievementsHandler)
        {
            _achievementsHandler = achievementsHandler;
        }

        public void Handle(GetAppFriendsFinishedEvent eventMessage)
        {
            _achievementsHandler.CheckFriends();
        }
    }
}
