/*
 * Handles a season slot click. Unless the map mover is already changing seasons, it switches the
 * map to the clicked season, closes the seasons list window and reports the click.
 */
using Analytics_Legacy.Main;
using Map_Legacy.MapMoving;
using Windows_Legacy.SeasonsList.Events;

namespace Windows_Legacy.SeasonsList.EventHandlers
{
    public class ChangeSeason : IEventHandler<SeasonSlotClicked>
    {
        private readonly IMapMover _mapMover;
        private readonly IMainAnalyticsController _mainAnalyticsController;

        public ChangeSeason(IMapMover mapMover, IMainAnalyticsController mainAnalyticsController)
        {
            _mapMover = mapMover;
            _mainAnalyticsController = mainAnalyticsController;
        }

        public void Handle(SeasonSlotClicked eventMessage)
        {
            // A click that arrives during a running season change is dropped, and the list window
            // stays open.
            if (_mapMover.IsSeasonChanging)
            {
                return;
            }

            _mapMover.SwitchSeason(eventMessage.Season);

            WindowsManager.CloseWindow(WindowType.SeasonsList, true, true);
            _mainAnalyticsController.SendSeasonsMapClickEvent(eventMessage.Season);
        }
    }
}
