/*
 * Handles the settings button click by opening the settings window with no parameters.
 */
using Game;
using Windows;
namespace EventHandlers.GameEventHandlers
{
    public class SettingsButtonClickEventHandler : IEventHandler<Events.GameEvents.SettingsButtonClickEvent>
    {
        private readonly IWindowsController _windowsController;
        private readonly InputController _inputController;

        public SettingsButtonClickEventHandler(IWindowsController windowsController, InputController inputController)
        {
            _windowsController = windowsController;
            _inputController = inputController;
        }

        public void Handle(Events.GameEvents.SettingsButtonClickEvent eventMessage)
        {
            // The click is ignored, not deferred, while the input controller reports control
            // unavailable.
            if (_inputController.IsControlAvailable)
            {
                _windowsController.OpenWindow(WindowType.Settings, null);
            }
        }
    }
}
