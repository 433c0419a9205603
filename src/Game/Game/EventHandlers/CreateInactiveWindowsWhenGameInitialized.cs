/*
 * Creates the end-of-level windows in an inactive state when the game starts, on GameInitialized
 * from GameController.Initialize. MetaworldV2 levels get their own win and defeat windows and
 * every other level type gets the standard pair. EndMoves and LevelTask are created in every case,
 * and GameController opens LevelTask later in its startup coroutine.
 */
using Game.Game.Events;
using Game.Metaworld;
using Zenject;
using Metaworld;
using Windows;

namespace Game.Game.EventHandlers
{
    public class CreateInactiveWindowsWhenGameInitialized : IEventHandler<GameInitialized>
    {
        private readonly IWindowsController _windowsController;
        private readonly IMetaworldController _metaworldController;

        public CreateInactiveWindowsWhenGameInitialized(IWindowsController windowsController, IMetaworldController metaworldController)
        {
            _windowsController = windowsController;
            _metaworldController = metaworldController;
        }

        public void Handle(GameInitialized eventMessage)
        {
            if (eventMessage.GameParams.LevelType == LevelType.MetaworldV2)
            {
                _windowsController.CreateInactiveWindow(WindowType.LevelWinMetaworldV2);
                _windowsController.CreateInactiveWindow(WindowType.LevelDefeatMetaworldV2);
            }
            else
            {
                _windowsController.CreateInactiveWindow(WindowType.LevelWin);
                _windowsController.CreateInactiveWindow(WindowType.LevelDefeat);
            }
            _windowsController.CreateInactiveWindow(WindowType.EndMoves);
            _windowsController.CreateInactiveWindow(WindowType.LevelTask);
        }
    }
}
