/*
 * Re-checks coin achievements whenever the coin balance changes. Each CoinsChangedEvent triggers
 * CheckCoins, and the event's own data is not read.
 */
using Mitaro.TreasureHunters.Coins.Events;

namespace Mitaro.TreasureHunters.GPG.Achievements.EventHandlers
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
