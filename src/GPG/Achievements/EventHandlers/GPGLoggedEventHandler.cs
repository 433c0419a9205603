/*
 * When the user logs in to Google Play Games, restarts the achievements send loop and then
 * rechecks season, friend and coin achievements in that order. Each login restarts the loop,
 * because StartSending stops a running one before starting another.
 */
using GPG.Events;

namespace GPG.Achievements.EventHandlers
{
	public class GPGLoggedEventHandler : IEventHandler<GPGLoggedEvent>
	{
		private readonly IAchievementsHandler _achievementsHandler;
		private readonly IAchievementsController _achievementsController;
		
		public GPGLoggedEventHandler(IAchievementsHandler achievementsHandler, 
									 IAchievementsController achievementsController)
		{
			_achievementsHandler = achievementsHandler;
			_achievementsController = achievementsController;
		}

		public void Handle(GPGLoggedEvent eventMessage)
		{
			_achievementsController.StartSending();
			_achievementsHandler.CheckSeasons();
			_achievementsHandler.CheckFriends();
			_achievementsHandler.CheckCoins();
		}
	}
}
