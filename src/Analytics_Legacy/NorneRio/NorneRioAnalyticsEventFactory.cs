/*
 * Creates each NorneRio event through the Zenject container and fills it straight away, so callers
 * always get an event with its common data set. The three flags default to true and reach the
 * filler wrapped in a params object.
 */
using Zenject;

namespace Analytics_Legacy.NorneRio
{
  public class NorneRioAnalyticsEventFactory
  {
    private readonly DiContainer _container;
    private readonly NorneRioAnalyticsEventFiller _filler;

    public NorneRioAnalyticsEventFactory (DiContainer container, NorneRioAnalyticsEventFiller filler)
    {
      _container = container;
      _filler = filler;
    }

    public NorneRioAnalyticsEvent Create (bool fillUsedMoves = true, bool fillMovesLimit = true, bool fillNearbyValues = true)
    {
      var @event = _container.Instantiate<NorneRioAnalyticsEvent> ();
      _filler.Fill (@event, new NorneRioAnalyticsEventFillerParams (fillUsedMoves, fillMovesLimit, fillNearbyValues));
      return @event;
    }
  }
}
