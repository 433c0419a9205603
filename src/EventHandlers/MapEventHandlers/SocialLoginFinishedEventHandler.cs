/*
 * When a social login finishes, asks the map controller to try a sync and then has the bottom
 * panel update its buttons, so both reflect the new login.
 */
using Events;
using Map;
using SocialLoginFinishedEvent = Social.Events.SocialLoginFinished;

namespace EventHandlers.MapEventHandlers
{
    public class SocialLoginFinishedEventHandler : IEventHandler<SocialLoginFinishedEvent>
    {
        private readonly IMapController _mapController;
        private readonly BottomPanel _bottomPanel;
        
        public SocialLoginFinishedEventHandler(IMapController mapController, BottomPanel bottomPanel)
        {
            _mapController = mapController;
            _bottomPanel = bottomPanel;
        }

        public void Handle(SocialLoginFinishedEvent eventMessage)
        {
            _mapController.TrySync();
            _bottomPanel.UpdateButtons();
        }
    }
}
