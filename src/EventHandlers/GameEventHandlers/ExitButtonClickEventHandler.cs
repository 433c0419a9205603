/*
 * Handles the exit button click by opening the level-exit window with no parameters.
 */
using Game;
using Scenes;
using Windows;
namespace EventHandlers.GameEventHandlers
{
    public class ExitButtonClickEventHandler : IEventHandler<Events.GameEvents.ExitButtonClickEvent>
    {
        private readonly IWindowsController _windowsController;
        private readonly IScenesController _scenesController;

        private readonly InputController _inputController;

        public ExitButtonClickEventHandler(IWindowsController windowsController, IScenesController scenesController, InputController inputController)
        {
            _windowsController = windowsController;
            _scenesController = scenesController;
            _inputController = inputController;
        }

        public void Handle(Events.GameEvents.ExitButtonClickEvent eventMessage)
        {
            // Clicks that arrive while the input controller reports control unavailable are
            // dropped by this handler, not queued, so the window stays closed.
            if (_inputController.IsControlAvailable)
            {
                _windowsController.OpenWindow(WindowType.LevelExit, null);
            }
        }
    }
}
