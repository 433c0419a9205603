/*
 * Answers a clouds arrow click by asking the map mover to switch to the season after the current
 * one. Clicks that arrive while a season change is in progress are ignored.
 */
using Map.Clouds.Events;
using Map.MapMoving;

namespace Map.Clouds.EventHandlers
{
    public class SwitchSeason : IEventHandler<CloudsArrowClicked>
    {
        private readonly IMapMover _mapMover;
        private readonly IMapModel _mapModel;
        
        public SwitchSeason(IMapMover mapMover, IMapModel mapModel)
        {
            _mapMover = mapMover;
            _mapModel = mapModel;
        }

        public void Handle(CloudsArrowClicked eventMessage)
        {
            // Stops repeated clicks during the transition from stacking season switches.
            if (_mapMover.IsSeasonChanging)
            {
                return;
            }
            _mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);
        }
    }
}
