/*
 * Creates a MainAnalyticsEvent through the Zenject container, so it receives any injected
 * dependencies, and then fills it right away with MainAnalyticsEventFiller.
 */
using Zenject;

namespace Analytics.Main
{
	public class MainAnalyticsEventFactory
	{
		private readonly DiContainer _container;
		private readonly MainAnalyticsEventFiller _filler;

		public MainAnalyticsEventFactory(DiContainer container, MainAnalyticsEventFiller filler)
		{
			_container = container;
			_filler = filler;
		}

		/// <summary>
		/// fillMoves is passed on in the params object. When it is true and the game scene is
		/// current, the filler also records the used and the planned move counts.
		/// </summary>
		public MainAnalyticsEvent Create(bool fillMoves = false)
		{
			var @event = _container.Instantiate<MainAnalyticsEvent>();
			
			_filler.Fill(@event, new MainAnalyticsEventFillerParams(fillMoves));
			
			return @event;
		}
	}
}
