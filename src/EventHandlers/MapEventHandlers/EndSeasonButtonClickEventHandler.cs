/*
 * Handles a click on an end-season button. The map mover reopens the clouds, which in MapMover
 * also ends the season-changing state once the open animation finishes. The end-season buttons are
 * then hidden.
 */
using Events.MapEvents;
using Map;
using Map.MapMoving;

namespace EventHandlers.MapEventHandlers
{
    public class EndSeasonButtonClickEventHandler : IEventHandler<EndSeasonButtonClickEvent>
    {
        private readonly IMapMover _mapMover;
        private readonly EndSeasonButtonController _endSeasonButtonsController;

        public EndSeasonButtonClickEventHandler(IMapMover mapMover, EndSeasonButtonController endSeasonButtonsController)
        {
            _mapMover = mapMover;
            _endSeasonButtonsController = endSeasonButtonsController;
        }

        public void Handle(EndSeasonButtonClickEvent eventMessage)
        {
            _mapMover.OpenClouds();
            _endSeasonButtonsController.HideButtons();
        }
    }
}
