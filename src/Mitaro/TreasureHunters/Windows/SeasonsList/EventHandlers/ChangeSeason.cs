/*
 * Handles a season slot click by switching the map to that season, closing the seasons list and
 * logging the click. A click that arrives while the map is still changing season is ignored, so
 * nothing is switched, closed or logged.
 */
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.Map.MapMoving;
using Mitaro.TreasureHunters.Analytics.Main;

namespace Mitaro.TreasureHunters.Windows.SeasonsList.EventHandlers
{
	public class ChangeSeason : IEventHandler<Events.SeasonSlotClicked>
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

		public void Handle(Events.SeasonSlotClicked eventMessage)
		{
			if (_mapMover.IsSeasonChanging)
				return;

			_mapMover.SwitchSeason(eventMessage.Season);
			_windowsController.CloseWindow(WindowType.SeasonsList, true, true);
			_mainAnalyticsController.SendSeasonsMapClickEvent(eventMessage.Season);
		}
	}
}
