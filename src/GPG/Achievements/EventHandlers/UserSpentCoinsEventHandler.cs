/*
 * Passes the number of coins the user spent, taken from the event's Count, to the achievements
 * handler.
 */
using Coins.Events;

namespace GPG.Achievements.EventHandlers
{
	public class UserSpentCoinsEventHandler : IEventHandler<UserSpentCoinsEvent>
	{
		private readonly IAchievementsHandler _achievementsHandler;
		
		public UserSpentCoinsEventHandler(IAchievementsHandler achievementsHandler)
		{
			_achievementsHandler = achievementsHandler;
		}

		public void Handle(UserSpentCoinsEvent eventMessage)
		{
			_achievementsHandler.UserSpentCoins(eventMessage.Count);
		}
	}
}
