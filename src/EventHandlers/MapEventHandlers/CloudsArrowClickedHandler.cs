/*
 * When the clouds arrow is clicked, switches the map to the next season, unless a season switch is
 * already running; this stops a second click from starting an overlapping switch.
 */
using Events.MapEvents;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class CloudsArrowClickedHandler : IEventHandler<CloudsArrowClickEvent>
    {
        private readonly IMapMover _mapMover;

        public CloudsArrowClickedHandler(IMapMover mapMover)
        {
            _mapMover = mapMover;
        }
        
        public void Handle(CloudsArrowClickEvent eventMessage)
        {
            if (!_mapMover.IsSeasonChanging)
                _mapMover.SwitchSeason(true);
        }
    }
}
