/*
 * Decides what follows a win. Normal levels open the level-win window with the battle result. Any
 * other level type either opens the new-season window at once, or records that one must be shown
 * and loads the map scene to switch to the next season.
 */
using CrossPromo;
using Scenes;
using Social;
using Windows;
using Windows.NewSeason;
using Map;
namespace EventHandlers.GameEventHandlers
{
    public class ShowWinWindow : IEventHandler<Events.GameEvents.WinWindowRequested>
    {
        private readonly IWindowsController _windowsController;
        private readonly ISocialController _socialController;
        private readonly CrossPromoController _crossPromoController;
        private readonly IScenesController _scenesController;
        
        private readonly NewSeasonWindowDataController _newSeasonWindowDataController;

        public ShowWinWindow(IWindowsController windowsController, ISocialController socialController,
            CrossPromoController crossPromoController, IScenesController scenesController,
            NewSeasonWindowDataController newSeasonWindowDataController)
        {
            _windowsController = windowsController;
            _socialController = socialController;
            _crossPromoController = crossPromoController;
            _scenesController = scenesController;
            _newSeasonWindowDataController = newSeasonWindowDataController;
        }

        public void Handle(Events.GameEvents.WinWindowRequested eventMessage)
        {
            if (eventMessage.LevelType == LevelType.Normal)
            {
                _windowsController.OpenWindow(WindowType.LevelWin, new Windows.LevelWin.LevelWinWindowParams(eventMessage.EndBattleResult));
            }
            else
            {
                // True while Season + 1 is below 22: Season 20 gives 21 and opens the window here,
                // while Season 21 gives 22, which is not less, and takes the map branch.
                if (22 > eventMessage.Season + 1)
                {
                    _windowsController.OpenWindow(WindowType.NewSeason, null);
                }
                else
                {
                    // Both values are written to the data controller before the scene load starts,
                    // and the stored number is the current season, not the next.
                    _newSeasonWindowDataController.NeedToShowNewSeasonWindow = true;
                    _newSeasonWindowDataController.SeasonNumber = eventMessage.Season;

                    SceneId mapSceneId = SceneId.Map;

                    // MapParams carries the switch-to-next-season mode together with SceneId.Game.
                    _scenesController.LoadScene(mapSceneId, new MapParams(MapEntryMode.SwitchToNextSeason, SceneId.Game));
                }
            }
        }
    }
}
