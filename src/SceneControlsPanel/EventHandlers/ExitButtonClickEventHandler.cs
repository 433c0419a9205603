/*
 * Handles the exit request according to the current scene. The menu asks to quit, the map goes
 * back to the menu, and the game and digger scenes open their own exit windows. Both metaworld
 * scenes report navigation and return to the map, passing the scene they left. Requests are
 * ignored while a scene is loading or any window is open.
 */
using Analytics.Main;
using Game;
using Map;
using Scenes;
using SceneControlsPanel.Events;
using Windows;
using Zenject;

namespace SceneControlsPanel.EventHandlers
{
	public class ExitButtonClickEventHandler : IEventHandler<ExitButtonClickEvent>
	{
		private readonly IScenesController _scenesController;
		private readonly InputController _inputController;
		private readonly IWindowsController _windowsController;
		private readonly IMainAnalyticsController _mainAnalyticsController;

		/// <summary>
		/// InputController is optional, so it can be null in scenes that do not bind it.
		/// </summary>
		public ExitButtonClickEventHandler(IScenesController scenesController, [InjectOptional] InputController inputController, IWindowsController windowsController, IMainAnalyticsController mainAnalyticsController)
		{
			_scenesController = scenesController;
			_inputController = inputController;
			_windowsController = windowsController;
			_mainAnalyticsController = mainAnalyticsController;
		}

		public void Handle(ExitButtonClickEvent eventMessage)
		{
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
					// In the game scene, the exit window opens only when input control is
					// available.
					if (_inputController != null && _inputController.IsControlAvailable)
					{
						_windowsController.OpenWindow(WindowType.LevelExit);
					}
					break;
				case SceneId.Metaworld:
					_mainAnalyticsController.SendSpecialLocationNavigation(false);
					// The MapParams carry the metaworld scene being left.
					_scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, SceneId.Metaworld));
					break;
				case SceneId.MetaworldV2:
					_mainAnalyticsController.SendSpecialLocationNavigation(false);
					_scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, SceneId.MetaworldV2));
					break;
				case SceneId.Digger:
					_windowsController.OpenWindow(WindowType.DiggerExit);
					break;
				default:
					Log.Info($"No implementation for {_scenesController.CurrentScene}");
					break;
			}
		}
	}
}
