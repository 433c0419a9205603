/*
 * Rechecks friend achievements whenever a fetch of app friends finishes; the event's contents are
 * not inspected, so every finished fetch triggers a check.
 */
using Social.Events;

namespace GPG.Achievements.EventHandlers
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
