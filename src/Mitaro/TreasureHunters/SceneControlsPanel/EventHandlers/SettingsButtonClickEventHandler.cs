/*
 * Opens the settings window on request. In the listed non-game scenes it opens straight away, and
 * in the game scene only while input control is available. Unlike the exit handler, it does not
 * check for loading or open windows.
 */
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.SceneControlsPanel.Events;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Windows;
using Zenject;

namespace Mitaro.TreasureHunters.SceneControlsPanel.EventHandlers
{
    public class SettingsButtonClickEventHandler : IEventHandler<SettingsButtonClickEvent>
    {
        private readonly IScenesController _scenesController;
        private readonly InputController _inputController;
        private readonly IWindowsController _windowsController;

        public SettingsButtonClickEventHandler(IScenesController scenesController, [InjectOptional] InputController inputController, IWindowsController windowsController)
        {
            _scenesController = scenesController;
            _inputController = inputController;
            _windowsController = windowsController;
        }

        public void Handle(SettingsButtonClickEvent eventMessage)
        {
            switch (_scenesController.CurrentScene)
            {
                case SceneId.Game:
                    // Settings stay closed while game input is blocked.
                    if (_inputController.IsControlAvailable)
                    {
                        _windowsController.OpenWindow(WindowType.Settings);
                    }

                    break;
                case SceneId.Menu:
                case SceneId.Map:
                case SceneId.Metaworld:
                case SceneId.MetaworldV2:
                    _windowsController.OpenWindow(WindowType.Settings);
                    break;
                // Scenes not listed here, such as the preloader, only log a message.
                default:
                    Log.Info($"No implementation for {_scenesController.CurrentScene}");
                    break;
            }
        }
    }
}
