/*
 * On a closed-season request, shows the end-season buttons in NeedToCompleteSeason mode. MapMover
 * publishes this request when a forward switch finds the user's opened season not beyond the
 * current one.
 */
using Events.MapEvents;
using Map;

namespace EventHandlers.MapEventHandlers
{
    public class RequestClosedSeasonMessageEventHandler : IEventHandler<RequestClosedSeasonMessageEvent>
    {
        private readonly EndSeasonButtonController _buttonsController;
        
        public RequestClosedSeasonMessageEventHandler(EndSeasonButtonController buttonsController)
        {
            _buttonsController = buttonsController;
        }
        
        public void Handle(RequestClosedSeasonMessageEvent eventMessage)
        {
            _buttonsController.ShowButtons(EndSeasonButtonsType.NeedToCompleteSeason);
        }
    }
}
