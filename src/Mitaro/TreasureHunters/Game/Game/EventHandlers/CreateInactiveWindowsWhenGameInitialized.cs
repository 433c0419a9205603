/*
 * On GameInitialized, pre-creates inactive win, defeat, end-moves and level-task windows. The
 * MetaworldV2 win and defeat variants are picked only when the level type is exactly MetaworldV2.
 */
using Mitaro.TreasureHunters.Game.Game.Events;
using Mitaro.TreasureHunters.Metaworld;
using Mitaro.TreasureHunters.Windows;

namespace Mitaro.TreasureHunters.Game.Game.EventHandlers
{
  public class CreateInactiveWindowsWhenGameInitialized : IEventHandler<GameInitialized>
  {
    readonly IWindowsController _windowsController;
    readonly IMetaworldController _metaworldController;

    public CreateInactiveWindowsWhenGameInitialized(
      IWindowsController windowsController, IMetaworldController metaworldController
    ) {
      _windowsController = windowsController;
      _metaworldController = metaworldController;
    }

    public void Handle(GameInitialized eventMessage) {
      // Other metaworld types fall into the else branch and get the regular LevelWin and
      // LevelDefeat windows; EndMoves and LevelTask are created in both cases.
      if(eventMessage.GameParams.LevelType == LevelType.MetaworldV2) {
        _windowsController.CreateInactiveWindow(WindowType.LevelWinMetaworldV2);
        _windowsController.CreateInactiveWindow(WindowType.LevelDefeatMetaworldV2);
      } else {
        _windowsController.CreateInactiveWindow(WindowType.LevelWin);
        _windowsController.CreateInactiveWindow(WindowType.LevelDefeat);
      }
      _windowsController.CreateInactiveWindow(WindowType.EndMoves);

      _windowsController.CreateInactiveWindow(WindowType.LevelTask);
    }
  }
}
