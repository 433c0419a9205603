/*
 * Creates NorneRio analytics events through the Zenject container and fills them immediately, so
 * every event the controller receives is already populated.
 */
using Zenject;

namespace Mitaro.TreasureHunters.Analytics.NorneRio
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
        /// Both flags default to true. They are wrapped in filler params and reach the handlers of
        /// the event that the filler publishes.
        /// </summary>
        public NorneRioAnalyticsEvent Create(bool fillUsedMoves = true, bool fillMovesLimit = true)
        {
            var analyticsEvent = _container.Instantiate<NorneRioAnalyticsEvent>();
            _filler.Fill(analyticsEvent, new NorneRioAnalyticsEventFillerParams(fillUsedMoves, fillMovesLimit));
            return analyticsEvent;
        }
    }
}
