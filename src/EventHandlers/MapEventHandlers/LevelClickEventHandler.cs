/*
 * Decides what a click on a map level opens. Handle ignores clicks while the season is switching
 * or a window is open, and it stores the event. The popup controller may then show a popup first.
 * OpenLevelStartWindow runs as that popup's callback, or at once if no popup opens. It compares
 * the clicked level with the user's opened level to start the game, open the lives, paywall or
 * level-start window, or switch season.
 */
using Events.MapEvents;
using Map;
using UnityEngine;
using Windows;
using CrossPromo;
using PopupWindows;
using Scenes;
using Windows.Lives;
using Windows.Paywall;
using Game;
using Windows.LevelStart;

namespace EventHandlers.MapEventHandlers
{
    public class LevelClickEventHandler : IEventHandler<LevelClickEvent>
    {
        private readonly IWindowsController _windowsController;
        private readonly IScenesController _scenesController;
        private readonly IMapMover _mapMover;
        private readonly IPopupWindowsController _popupWindowsController;
        private readonly CrossPromoController _crossPromoController;

        /// <summary>
        /// Holds the last accepted click so the deferred OpenLevelStartWindow callback can read it;
        /// a later accepted click overwrites it.
        /// </summary>
        private LevelClickEvent _eventMessage;
        
        public LevelClickEventHandler(IWindowsController windowsController, IScenesController scenesController, IMapMover mapMover,
            IPopupWindowsController popupWindowsController, CrossPromoController crossPromoController)
        {
            _windowsController = windowsController;
            _scenesController = scenesController;
            _mapMover = mapMover;
            _popupWindowsController = popupWindowsController;
            _crossPromoController = crossPromoController;
        }

        public void Handle(LevelClickEvent eventMessage)
        {
            if (_mapMover.IsSeasonChanging || _windowsController.IsAnyWindowOpened())
                return;

            _eventMessage = eventMessage;
            // When a popup opens, OpenLevelStartWindow is handed over as its callback; otherwise
            // it runs right away.
            if (_popupWindowsController.TryOpenPopupWindow(PopupWindowCallReason.LevelClick, OpenLevelStartWindow) == false)
            {
                OpenLevelStartWindow();
            }
        }

        private void OpenLevelStartWindow()
        {
            var openedLevelData = UserDataHolder.GetOpenedLevel();
            // True only when both the season and the level match the opened level stored in user
            // data.
            bool isOpenedLevelClick = openedLevelData.OpenedSeason == _eventMessage.Season &&
                                      openedLevelData.OpenedLevel == _eventMessage.Level;
            
            // Level index 20 is treated as the paywall level; every other index is a normal level.
            var levelType = _eventMessage.Level == 20 ? LevelType.PayWall : LevelType.Default;
            // A paywall click in an already opened season skips the paywall and moves the map to
            // the next season.
            if (UserDataHolder.IsSeasonOpened(_eventMessage.Season) && levelType == LevelType.PayWall)
            {
                _mapMover.SwitchSeason(true);
            }
            else
            {
                if (isOpenedLevelClick)
                {
                    if (levelType == LevelType.Default)
                    {
                        // With zero lives, a cached cross-promo banner may show first with the
                        // lives window as its callback; if no banner shows, the lives window opens
                        // directly.
                        if (UserDataHolder.GetLives() == 0)
                        {
                            if (_crossPromoController.ShowCachedBanner(OpenLivesWindow, CrossPromoCallReason.BeforeLives) == false)
                                OpenLivesWindow();
                        }
                        else
                            _scenesController.LoadScene(SceneId.Game, new GameParams(_eventMessage.Season, _eventMessage.Level, levelType, LevelStartCallType.FromMap));
                    }
                    else
                        _windowsController.OpenWindow(WindowType.Paywall, new PaywallWindowParams(_eventMessage.Season, PaywallWindowCallReason.FromMap));
                }
                else
                    _windowsController.OpenWindow(WindowType.LevelStart, new LevelStartWindowParams(_eventMessage.Season, _eventMessage.Level, levelType));
            }
        }

        private void OpenLivesWindow()
        {
            _windowsController.OpenWindow(WindowType.Lives, new LivesWindowParams(LivesWindowCallReason.StartGame));
        }
    }
}
