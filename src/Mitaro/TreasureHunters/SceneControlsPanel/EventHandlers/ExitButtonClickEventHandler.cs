/*
 * Handles the exit request raised by the exit button or the Escape key by choosing an action from
 * the current scene. It opens the exit window in the menu and loads the menu from the map. In a
 * game it opens the level-exit window when input is allowed, and from either metaworld scene it
 * sends an analytics call and then loads the map. Requests are ignored while a scene loads or
 * while any window is open.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Game;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.SceneControlsPanel.Events;
using Mitaro.TreasureHunters.Scenes;
using Mitaro.TreasureHunters.Windows;
using Zenject;

namespace Mitaro.TreasureHunters.SceneControlsPanel.EventHandlers
{
    public class ExitButtonClickEventHandler : IEventHandler<ExitButtonClickEvent>
    {
        private readonly IScenesController _scenesController;
        private readonly InputController _inputController;
        private readonly IWindowsController _windowsController;
        private readonly IMainAnalyticsController _mainAnalyticsController;

        public ExitButtonClickEventHandler(
            IScenesController scenesController,
            [InjectOptional] InputController inputController,
            IWindowsController windowsController,
            IMainAnalyticsController mainAnalyticsController)
        {
            _scenesController = scenesController;
            _inputController = inputController;
            _windowsController = windowsController;
            _mainAnalyticsController = mainAnalyticsController;
        }

        public void Handle(ExitButtonClickEvent eventMessage)
        {
            // This guard keeps repeated presses from stacking windows or starting a second load.
            if (_scenesController.IsLoading || _windowsController.IsAnyWindowOpened())
            {
                return;
            }

            switch (_scenesController.CurrentScene)
            {
                case SceneId.Menu:
                    _windowsController.OpenWindow(WindowType.Exit);
                    break;
                case SceneId.Map:
                    _scenesController.LoadScene(SceneId.Menu);
                    break;
                case SceneId.Game:
                    if (_inputController != null && _inputController.IsControlAvailable)
                    {
                        _windowsController.OpenWindow(WindowType.LevelExit);
                    }

                    break;
                case SceneId.Metaworld:
                    _mainAnalyticsController.SendSpecialLocationNavigation(false);
                    // MapParams records which metaworld the player is leaving, so each metaworld
                    // passes its own SceneId.
                    _scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, SceneId.Metaworld));
                    break;
                case SceneId.MetaworldV2:
                    _mainAnalyticsController.SendSpecialLocationNavigation(false);
                    _scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, SceneId.MetaworldV2));
                    break;
                default:
                    // Scenes not listed, such as the preloader, only log a message.
                    Log.Info($"No implementation for {_scenesController.CurrentScene}");
                    break;
            }
        }
    }
}
