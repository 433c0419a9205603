/*
 * Moves the map controller's current season one step forward or back, as the event says, then
 * updates the arrow. MapMover keeps the bounds before it publishes: it does not switch back from
 * season 0, and going forward from season 21 asks for the coming-soon buttons instead.
 */
using Events.MapEvents;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class RequestSeasonChangeEventHandler : IEventHandler<RequestSeasonChangeEvent>
    {
        private readonly IMapController _mapController;

        public RequestSeasonChangeEventHandler(IMapController mapController)
        {
            _mapController = mapController;
        }
        
        public void Handle(RequestSeasonChangeEvent eventMessage)
        {
            _mapController.CurrentSeason = eventMessage.IsNext ? _mapController.CurrentSeason + 1 : _mapController.CurrentSeason - 1;
            _mapController.UpdateArrow();
        }
    }
}
