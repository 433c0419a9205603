/*
 * Reacts to a SeasonSlotClicked event by switching the map to the clicked season, closing the
 * seasons list and reporting the click to analytics.
 */
using Analytics.Main;
using Map.MapMoving;
using Windows.SeasonsList.Events;
using Map;

namespace Windows.SeasonsList.EventHandlers
{
    public class ChangeSeason : IEventHandler<SeasonSlotClicked>
    {
        private readonly IMapMover _mapMover;
        private readonly IWindowsController _windowsController;
        private readonly IMainAnalyticsController _mainAnalyticsController;

        public ChangeSeason(IMapMover mapMover, IWindowsController windowsController, IMainAnalyticsController mainAnalyticsController)
        {
            _mapMover = mapMover;
            _windowsController = windowsController;
            _mainAnalyticsController = mainAnalyticsController;
        }

        public void Handle(SeasonSlotClicked eventMessage)
        {
            // A click that arrives while a season switch is still running is dropped, and the list
            // stays open.
            if (_mapMover.IsSeasonChanging)
            {
                return;
            }
            
            _mapMover.SwitchSeason(eventMessage.Season);
            _windowsController.CloseWindow(WindowType.SeasonsList, true, true);
            _mainAnalyticsController.SendSeasonsMapClickEvent(eventMessage.Season);
        }
    }
}
