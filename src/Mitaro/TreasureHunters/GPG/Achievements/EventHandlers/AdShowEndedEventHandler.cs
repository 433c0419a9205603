/*
 * Counts a watched ad video toward achievements. Every AdWatchingFinished event calls VideoWatched
 * on the achievements handler, whatever the event contains.
 */
using Mitaro.TreasureHunters.Ads.Events;

namespace Mitaro.TreasureHunters.GPG.Achievements.EventHandlers
{
    public class AdShowEndedEventHandler : IEventHandler<AdWatchingFinished>
    {
        private readonly IAchievementsHandler _achievementsHandler;

        public AdShowEndedEventHandler(IAchievementsHandler achievementsHandler)
        {
            _achievementsHandler = achievementsHandler;
        }

        public void Handle(AdWatchingFinished eventMessage)
        {
            _achievementsHandler.VideoWatched();
        }
    }
}
