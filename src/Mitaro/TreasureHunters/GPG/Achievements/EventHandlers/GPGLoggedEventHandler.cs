/*
 * Reacts to a Google Play Games login by starting the achievement sending loop and then
 * re-checking the season, friend and coin achievements.
 */
using Mitaro.TreasureHunters.GPG.Events;

namespace Mitaro.TreasureHunters.GPG.Achievements.EventHandlers
{
    public class GPGLoggedEventHandler : IEventHandler<GPGLoggedEvent>
    {
        private readonly IAchievementsHandler _achievementsHandler;
        private readonly IAchievementsController _achievementsController;

        public GPGLoggedEventHandler(IAchievementsHandler achievementsHandler, IAchievementsController achievementsController)
        {
            _achievementsHandler = achievementsHandler;
            _achievementsController = achievementsController;
        }

        public void Handle(GPGLoggedEvent eventMessage)
        {
            // The loop is started first, so anything the checks below queue is sent by the new
            // loop.
            _achievementsController.StartSending();

            _achievementsHandler.CheckSeasons();
            _achievementsHandler.CheckFriends();
            _achievementsHandler.CheckCoins();
        }
    }
}
