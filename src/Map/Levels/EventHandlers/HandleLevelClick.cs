/*
 * Decides what a level click on the map does. Clicks are dropped while a season is changing, a
 * window is open or the metaworld tutorial is active. Otherwise a popup for the level-click place
 * may take over, with OpenLevelStartWindow passed as its continuation, or that method runs at
 * once. The clicked message is kept in a field because the continuation takes no arguments. The
 * outcome is a season switch, a game start, the lives window, the paywall or the level start
 * window.
 */
using GameStart;
using GameStart.Events;
using Lives;
using Map.Levels.Events;
using Map.MapMoving;
using Map.Metaworld;
using PopupWindows;
using Scenes;
using Windows;
using Windows.LevelStart;
using Windows.Lives;
using Windows.Paywall;
using Windows.RegularOffers;
using CrossPromo;

namespace Map.Levels.EventHandlers
{
    using LevelType = global::LevelType;
    public class HandleLevelClick : IEventHandler<LevelClicked>
    {
        private readonly IWindowsController _windowsController;
        private readonly IScenesController _scenesController;
        private readonly IMapMover _mapMover;
        private readonly IPopupWindowsController _popupWindowsController;
        private readonly CrossPromoController _crossPromoController;
        private readonly ILivesController _livesController;
        private readonly IMapModel _mapModel;
        private readonly MetaworldTutorialController _metaworldTutorialController;

        public HandleLevelClick(IWindowsController windowsController, IScenesController scenesController, IMapMover mapMover, IPopupWindowsController popupWindowsController,
                                CrossPromoController crossPromoController, ILivesController livesController, IMapModel mapModel, MetaworldTutorialController metaworldTutorialController)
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

        /// <summary>
        /// Set by Handle before the level start path can run, and read by OpenLevelStartWindow,
        /// possibly later through the popup callback.
        /// </summary>
        private LevelClicked _eventMessage;
        
        public void Handle(LevelClicked eventMessage)
        {
            if (_mapMover.IsSeasonChanging || _windowsController.IsAnyWindowOpened() || _metaworldTutorialController.IsActive)
            {
                return;
            }

            _eventMessage = eventMessage;
            // When this returns false, the level start path runs at once; otherwise it runs only
            // through the popup's callback.
            if (!_popupWindowsController.TryOpenPopupWindow(PopupWindowShowPlace.LevelClick, OpenLevelStartWindow))
            {
                OpenLevelStartWindow();
            }
        }

        private void OpenLevelStartWindow()
        {
            var openedLevel = UserDataHolder.GetOpenedLevel();
            // A level is active only when both the opened season and the opened level match the
            // click.
            var isActive = openedLevel.OpenedSeason == _eventMessage.Season && openedLevel.OpenedLevel == _eventMessage.Level;
            // Index 20 is treated as a season's paywall level, and every other index as a normal
            // level.
            var levelType = _eventMessage.Level == 20 ? LevelType.PayWall : LevelType.Normal;
            
            // Clicking the paywall level of an opened season switches to the next season instead
            // of opening a window.
            if (UserDataHolder.IsSeasonOpened(_eventMessage.Season) && levelType == LevelType.PayWall)
            {
                _mapMover.SwitchSeason(_mapModel.CurrentSeason + 1);
                return;
            }
            
            if (isActive)
            {
                if (levelType == LevelType.Normal)
                {
                    // With zero lives the game doesn't start: a cached cross-promo banner may show
                    // first with OpenLivesWindow as its continuation, and the lives window opens
                    // directly if no banner shows.
                    if (_livesController.GetLivesCount() == 0)
                    {
                        if (!_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoContext.BeforeLives))
                        {
                            OpenLivesWindow();
                        }
                   
                        return;
                    }
                      
                    // The active normal level with lives left starts the game straight from the
                    // map.
                    EventPublisher.Publish(new GameStartRequired(new Game.GameParams(_eventMessage.Season, _eventMessage.Level, levelType, Game.LevelStartCallType.FromMap)));
                }
                else
                {
                    // The active paywall level of a season not yet opened shows the paywall for
                    // that season.
                    _windowsController.OpenWindow(WindowType.Paywall,
                        new PaywallWindowParams(_eventMessage.Season,
                            PaywallWindowCallReason.FromMap));
                }
            }
            else
            {
                // Every level that isn't active, normal or paywall, goes through the level start
                // window.
                _windowsController.OpenWindow(WindowType.LevelStart,
                    new LevelStartWindowParams(_eventMessage.Season, _eventMessage.Level, levelType));
            }
        }

        private void OpenLivesWindow()
        {
            _windowsController.OpenWindow(WindowType.Lives,
                new LivesWindowParams(LivesWindowCallReason.StartGame));
        }
    }
}
