/*
 * Creates a main analytics event through the Zenject container and fills it right away. The
 * fillMoves flag is false by default and is passed on to tell the filler whether to add move
 * counts.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Analytics.Main {
	public class MainAnalyticsEventFactory {
		private readonly DiContainer _container;
		private readonly MainAnalyticsEventFiller _filler;

		public MainAnalyticsEventFactory(DiContainer container, MainAnalyticsEventFiller filler) {
			_container = container;
			_filler = filler;
		}

		public MainAnalyticsEvent Create(bool fillMoves = false) {
			var @event = _container.Instantiate<MainAnalyticsEvent>();
			_filler.Fill(@event, new MainAnalyticsEventFillerParams(fillMoves));
			return @event;
		}
	}
}
