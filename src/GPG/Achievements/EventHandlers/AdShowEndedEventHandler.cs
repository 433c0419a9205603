/*
 * Counts each finished ad view as one watched video for the achievements handler, without reading
 * the event's contents.
 */
using Ads.Events;

namespace GPG.Achievements.EventHandlers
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
