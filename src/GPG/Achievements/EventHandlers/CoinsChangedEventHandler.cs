/*
 * On any coin balance change, asks the achievements handler to recheck coin achievements; the
 * event's contents are not read.
 */
using Coins.Events;

namespace GPG.Achievements.EventHandlers
{
	public class CoinsChangedEventHandler : IEventHandler<CoinsChangedEvent>
	{
		private readonly IAchievementsHandler _achievementsHandler;
		
		public CoinsChangedEventHandler(IAchievementsHandler achievementsHandler)
		{
			_achievementsHandler = achievementsHandler;
		}

		public void Handle(CoinsChangedEvent eventMessage)
		{
			_achievementsHandler.CheckCoins();
		}
	}
}
