/*
 * Decides what a click on a map level does. Handle drops clicks while a season change, any window
 * or the metaworld tutorial is active. Otherwise it stores the event and lets the popup controller
 * show a popup first, with OpenLevelStartWindow as its callback; when no popup opens it calls
 * OpenLevelStartWindow directly. OpenLevelStartWindow then switches season, starts the game, or
 * opens the lives, paywall or level start window, possibly after a cross-promo banner.
 */
using Mitaro.TreasureHunters.CrossPromo;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.GameStart.Events;
using Mitaro.TreasureHunters.Lives;
using Mitaro.TreasureHunters.Map.Levels.Events;
using Mitaro.TreasureHunters.Map.Metaworld;
using Mitaro.TreasureHunters.Map.MapMoving;
using Mitaro.TreasureHunters.PopupWindows;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.Lives;
using Mitaro.TreasureHunters.Windows.LevelStart;
using Mitaro.TreasureHunters.Windows.RegularOffers;

namespace Mitaro.TreasureHunters.Map.Levels.EventHandlers
{
	public class HandleLevelClick : IEventHandler<LevelClicked>
	{
		private readonly IWindowsController _windowsController;
		private readonly IScenesController _scenesController;
		private readonly IMapMover _mapMover;
		private readonly IPopupWindowsController _popupWindowsController;
		private readonly CrossPromoController _crossPromoController;
		private readonly ILivesController _livesController;
		private readonly IMapModel _mapModel;
		private LevelClicked _eventMessage;
		private readonly MetaworldTutorialController _metaworldTutorialController;

		public HandleLevelClick(IWindowsController windowsController, IScenesController scenesController, IMapMover mapMover,
			IPopupWindowsController popupWindowsController, CrossPromoController crossPromoController, ILivesController livesController, IMapModel mapModel, MetaworldTutorialController metaworldTutorialController)
		{
			_windowsController = windowsController;
			_scenesController = scenesController;
			_mapMover = mapMover;
			_popupWindowsController = popupWindowsController;
			_crossPromoController = crossPromoController;
			_livesController = livesController;
			_mapModel = mapModel;
			_metaworldTutorialController = metaworldTutorialController;
		}

		public void Handle(LevelClicked eventMessage)
		{
			if (_mapMover.IsSeasonChanging || _windowsController.IsAnyWindowOpened() || _metaworldTutorialController.IsActive)
			{
				return;
			}
			// Kept in a field because OpenLevelStartWindow takes no arguments and may run later as
			// a popup callback. A newer click replaces it.
			_eventMessage = eventMessage;
			if (!_popupWindowsController.TryOpenPopupWindow(PopupWindowShowPlace.LevelClick, OpenLevelStartWindow))
			{
				OpenLevelStartWindow();
			}
		}

		private void OpenLevelStartWindow()
		{
			var openedState = UserDataHolder.GetOpenedLevel();
			var currentLevel = openedState.OpenedSeason == _eventMessage.Season
							   && openedState.OpenedLevel == _eventMessage.Level;
			// Index 20 is treated as the paywall level, matching the fallback level in
			// CloudsMovingController.
			var levelType = _eventMessage.Level == 20 ? LevelType.PayWall : LevelType.Normal;

			// Clicking the paywall of an already opened season only moves the map to the next
			// season.
			if (UserDataHolder.IsSeasonOpened(_eventMessage.Season) && levelType == LevelType.PayWall)
			{
				_mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);
				return;
			}

			// Example: with opened season 2 and level 5, clicking season 2 level 5 with lives left
			// starts the game. Clicking level 3 opens the level start window.
			if (currentLevel)
			{
				if (levelType == LevelType.Normal)
				{
					if (_livesController.GetLivesCount() == 0)
					{
						// With no lives, a cached cross-promo banner may show first and receives
						// OpenLivesWindow as its callback. When no banner is shown, the lives
						// window opens at once.
						if(!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoContext.BeforeLives))
						{
							OpenLivesWindow();
						}
					}
					else
					{
						EventPublisher.Publish(new GameStartRequired(new GameParams(_eventMessage.Season, _eventMessage.Level, levelType, LevelStartCallType.FromMap)));
					}
				}
				else
				{
					_windowsController.OpenWindow(WindowType.Paywall,
						new Windows.Paywall.PaywallWindowParams(_eventMessage.Season,
							Windows.Paywall.PaywallWindowCallReason.FromMap));
				}
			}
			else
			{
				_windowsController.OpenWindow(WindowType.LevelStart, new LevelStartWindowParams(_eventMessage.Season, _eventMessage.Level, levelType));
			}

		}

		private void OpenLivesWindow()
		{
			_windowsController.OpenWindow(WindowType.Lives, new LivesWindowParams(LivesWindowCallReason.StartGame));
		}
	}
}
