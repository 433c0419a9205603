/*
 * Creates NorneRio events through the Zenject container, so each event's injected dependencies are
 * supplied, and fills each one with the shared filler before returning it.
 */
using Zenject;

namespace Analytics.NorneRio
{
    public class NorneRioAnalyticsEventFactory
    {
        private readonly DiContainer _container;
        private readonly NorneRioAnalyticsEventFiller _filler;

        public NorneRioAnalyticsEventFactory(DiContainer container, NorneRioAnalyticsEventFiller filler)

        {
            _container = container;
            _filler = filler;
        }

        /// <summary>
        /// All three flags default to true and are passed on unchanged in the filler params.
        /// </summary>
        public NorneRioAnalyticsEvent Create(bool fillUsedMoves = true, bool fillMovesLimit = true, bool fillNearbyValues = true)
        {
            NorneRioAnalyticsEvent @event = _container.Instantiate<NorneRioAnalyticsEvent>();
            NorneRioAnalyticsEventFillerParams @params = new NorneRioAnalyticsEventFillerParams(fillUsedMoves, fillMovesLimit, fillNearbyValues);
            _filler.Fill(@event, @params);

            return @event;
        }
    }
}
