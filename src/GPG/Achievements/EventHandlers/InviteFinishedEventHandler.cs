/*
 * Reports successful invites to the achievements handler with the number of invited user ids, e.g.
 * inviting five friends passes 5; failed invites change nothing.
 */
using Social.Events;

namespace GPG.Achievements.EventHandlers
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
