/*
 * Handles any clouds screen button click by opening the clouds through the map mover and hiding
 * every button group on the screen.
 */
using Map.Clouds.Events;
using Map.MapMoving;

namespace Map.Clouds.EventHandlers
{
    public class ReturnToMap : IEventHandler<CloudsScreenButtonClicked>
    {
        private readonly IMapMover _mapMover;
        private readonly CloudsScreen _cloudsScreen;
        
        public ReturnToMap(IMapMover mapMover, CloudsScreen cloudsScreen)
        {
            _mapMover = mapMover;
            _cloudsScreen = cloudsScreen;
        }

        public void Handle(CloudsScreenButtonClicked eventMessage)
        {
            _mapMover.OpenClouds();
            _cloudsScreen.HideButtons();
        }
    }
}
