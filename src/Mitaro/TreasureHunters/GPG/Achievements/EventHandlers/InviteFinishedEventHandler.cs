/*
 * Credits sent invites toward achievements. On a successful InviteFinishedEvent it passes the
 * number of invited users, the length of InviteData.UserIds, to UserSentInvite; an unsuccessful
 * invite changes nothing.
 */
using Mitaro.TreasureHunters.Social.Events;

namespace Mitaro.TreasureHunters.GPG.Achievements.EventHandlers
{
    public class InviteFinishedEventHandler : IEventHandler<InviteFinishedEvent>
    {
        private readonly IAchievementsHandler _achievementsHandler;

        public InviteFinishedEventHandler(IAchievementsHandler achievementsHandler)
        {
            _achievementsHandler = achievementsHandler;
        }

        public void Handle(InviteFinishedEvent eventMessage)
        {
            if (eventMessage.IsSuccess)
            {
                _achievementsHandler.UserSentInvite(eventMessage.InviteData.UserIds.Length);
            }
        }
    }
}
