/*
 * Forwards successful app requests to the achievements handler, with the number of recipients
 * taken as the length of InviteData.UserIds. Failed requests are ignored.
 */
using Mitaro.TreasureHunters.Social.Events;

namespace Mitaro.TreasureHunters.GPG.Achievements.EventHandlers
{
    public class AppRequestFinishedEventHandler : IEventHandler<AppRequestFinishedEvent>
    {
        private readonly IAchievementsHandler _achievementsHandler;

        public AppRequestFinishedEventHandler(IAchievementsHandler achievementsHandler)
        {
            _achievementsHandler = achievementsHandler;
        }

        public void Handle(AppRequestFinishedEvent eventMessage)
        {
            if (eventMessage.IsSuccess)
            {
                _achievementsHandler.UserSentAppRequest(eventMessage.InviteData.UserIds.Length);
            }
        }
    }
}
