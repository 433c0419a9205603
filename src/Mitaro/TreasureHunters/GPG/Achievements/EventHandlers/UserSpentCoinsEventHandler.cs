/*
 * Passes the number of coins spent, taken from the event's Count, to the achievements handler's
 * UserSpentCoins so that spending achievements can progress.
 */
using Mitaro.TreasureHunters.Coins.Events;

namespace Mitaro.TreasureHunters.GPG.Achievements.EventHandlers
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
