/*
 * Decides what follows a won level. Normal and metaworld levels open a win window, the MetaworldV2
 * variant for that type, built from the event's EndBattleResult. Any other level type opens the
 * NewSeason window while Season + 1 is below 51; otherwise it records the season in
 * NewSeasonWindowDataController and loads the map scene.
 */
using CrossPromo;
using Game.Map;
using Game.Social;
using Game.Task.Events;
using Zenject;
using Scenes;
using Social;
using Windows;
using Windows.NewSeason;
using Windows.LevelWin;
using Map;

namespace Game.Game.EventHandlers
{
    public class RequestWinWindowEventHandler : IEventHandler<UserWonLevel>
    {
        private readonly IWindowsController _windowsController;
        private readonly ISocialController _socialController;
        private readonly CrossPromoController _crossPromoController;
        private readonly IScenesController _scenesController;
        private readonly NewSeasonWindowDataController _newSeasonWindowDataController;
        
        public RequestWinWindowEventHandler(IWindowsController windowsController, ISocialController socialController,
            CrossPromoController crossPromoController, IScenesController scenesController, NewSeasonWindowDataController newSeasonWindowDataController)
        {
            _windowsController = windowsController;
            _socialController = socialController;
            _crossPromoController = crossPromoController;
            _scenesController = scenesController;
            _newSeasonWindowDataController = newSeasonWindowDataController;
        }

        public void Handle(UserWonLevel eventMessage)
        {
            if (eventMessage.LevelType == LevelType.Normal || eventMessage.LevelType.IsAnyMetaworld())
            {
                if (eventMessage.LevelType == LevelType.MetaworldV2)
                    _windowsController.OpenWindow(WindowType.LevelWinMetaworldV2, new LevelWinWindowParams(eventMessage.EndBattleResult));
                else
                    _windowsController.OpenWindow(WindowType.LevelWin, new LevelWinWindowParams(eventMessage.EndBattleResult));
            }
            else if ((eventMessage.Season + 1) < 51)
            {
                _windowsController.OpenWindow(WindowType.NewSeason);
            }
            else
            {
                // The flag and season number are stored in the data controller, then the map loads
                // in SwitchToNextSeason mode with the level, season and type just played,
                // returning from the game scene.
                _newSeasonWindowDataController.NeedToShowNewSeasonWindow = true;
                _newSeasonWindowDataController.SeasonNumber = eventMessage.Season;
                _scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.SwitchToNextSeason, SceneId.Game,
                    new MapParams.LastPlayedLevelData(eventMessage.Level, eventMessage.Season, eventMessage.LevelType)));
            }
        }
    }
}
