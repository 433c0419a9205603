/*
 * On a coming-soon request, shows the end-season buttons in NewVersionSoon mode. MapMover
 * publishes this request when a forward switch starts from season 21.
 */
using Events.MapEvents;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class RequestComingSoonButtonEventHandler : IEventHandler<RequestComingSoonButtonEvent>
    {
        private readonly EndSeasonButtonController _buttonsController;

        public RequestComingSoonButtonEventHandler(EndSeasonButtonController buttonsController)
        {
            _buttonsController = buttonsController;
        }
        
        public void Handle(RequestComingSoonButtonEvent eventMessage)
        {
            _buttonsController.ShowButtons(EndSeasonButtonsType.NewVersionSoon);
        }
    }
}
