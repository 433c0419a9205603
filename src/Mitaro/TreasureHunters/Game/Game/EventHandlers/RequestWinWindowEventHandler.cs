/*
 * Chooses what follows a won level. Regular and metaworld levels get a level-win window carrying
 * the battle result. Any other level type either opens the NewSeason window or returns to the map
 * in next-season mode, depending on the season number.
 */
using Mitaro.TreasureHunters.CrossPromo;
using Mitaro.TreasureHunters.Game.Task.Events;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Windows.NewSeason;
using Mitaro.TreasureHunters.Windows;

namespace Mitaro.TreasureHunters.Game.Game.EventHandlers
{
  public class RequestWinWindowEventHandler : IEventHandler<UserWonLevel>
  {
    readonly IWindowsController _windowsController;
    readonly ISocialController _socialController;
    readonly CrossPromoController _crossPromoController;
    readonly IScenesController _scenesController;
    readonly NewSeasonWindowDataController _newSeasonWindowDataController;

    public RequestWinWindowEventHandler(
      IWindowsController windowsController,
      ISocialController socialController,
      CrossPromoController crossPromoController,
      IScenesController scenesController,
      NewSeasonWindowDataController newSeasonWindowDataController
    ) {
      _windowsController = windowsController;
      _socialController = socialController;
      _crossPromoController = crossPromoController;
      _scenesController = scenesController;
      _newSeasonWindowDataController = newSeasonWindowDataController;
    }

    public void Handle(UserWonLevel eventMessage) {
      // Every metaworld type except MetaworldV2 shares the regular LevelWin window.
      if (eventMessage.LevelType == LevelType.Regular || eventMessage.LevelType.IsAnyMetaworld()) {
        if (eventMessage.LevelType == LevelType.MetaworldV2) {
          _windowsController.OpenWindow(WindowType.LevelWinMetaworldV2, new Windows.LevelWin.LevelWinWindowParams(eventMessage.EndBattleResult));
          return;
        }
        
        _windowsController.OpenWindow(WindowType.LevelWin, new Windows.LevelWin.LevelWinWindowParams(eventMessage.EndBattleResult));
        return;
      }
      
      // Traced: Season 47 gives 48, which is below 49, so the NewSeason window opens with null
      // params. Season 48 gives 49, which is not below 49, so the map path runs.
      if(49 > eventMessage.Season + 1) {
        _windowsController.OpenWindow(WindowType.NewSeason, null);
        return;
      }
      
      // Flags the new-season window for this season, then loads the map with the finished level,
      // season and type as last-played data and Game as the source scene.
      _newSeasonWindowDataController.NeedToShowNewSeasonWindow = true;
      _newSeasonWindowDataController.SeasonNumber = eventMessage.Season;
      _scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.SwitchToNextSeason, SceneId.Game,
        new MapParams.LastPlayedLevelData(eventMessage.Level, eventMessage.Season, eventMessage.LevelType)));
    }
  }
}
