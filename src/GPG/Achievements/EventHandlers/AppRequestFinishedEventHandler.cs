/*
 * Forwards successful app requests to the achievements handler as the number of recipient user
 * ids, e.g. a request to three users reports 3; failed requests are ignored.
 */
using Social.Events;

namespace GPG.Achievements.EventHandlers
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
