/*
 * Handles the application-unpaused event on the map. It first asks the map controller to show any
 * popup windows due for the Unpause reason, then asks it to try a sync.
 */
using Events;
using Events.MapEvents;
using Map;
using Pause.Events;

namespace EventHandlers.MapEventHandlers
{
    public class ApplicationUnpausedHandler : IEventHandler<OnApplicationUnpausedEvent>
    {
        private readonly IMapController _mapController;
        private readonly ArrowController _arrowController;
        
        public ApplicationUnpausedHandler(IMapController mapController, ArrowController arrowController)
        {
            _mapController = mapController;
            _arrowController = arrowController;
        }

        public void Handle(OnApplicationUnpausedEvent eventMessage)
        {
            _mapController.TryToShowPopupWindows(PopupWindowCallReason.Unpause);
            _mapController.TrySync();
        }
    }
}
