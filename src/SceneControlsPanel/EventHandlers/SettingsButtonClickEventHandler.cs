/*
 * Opens the settings window from any known scene, and in the game scene only while input control
 * is available. Unlike the exit handler, it does not check for loading or open windows.
 */
using Game;
using Scenes;
using SceneControlsPanel.Events;
using Windows;
using Zenject;

namespace SceneControlsPanel.EventHandlers
{
	public class SettingsButtonClickEventHandler : IEventHandler<SettingsButtonClickEvent>
	{
		private readonly IScenesController _scenesController;
		private readonly InputController _inputController;
		private readonly IWindowsController _windowsController;

		/// <summary>
		/// The input controller is optional at injection and is read only in the game scene.
		/// </summary>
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
					if (_inputController.IsControlAvailable)
					{
						_windowsController.OpenWindow(WindowType.Settings);
					}

					break;

				case SceneId.Menu:
				case SceneId.Map:
				case SceneId.Metaworld:
				case SceneId.MetaworldV2:
				case SceneId.Digger:

					_windowsController.OpenWindow(WindowType.Settings);

					break;

				// Other scenes only log.
				default:
					Log.Info($"No implementation for {_scenesController.CurrentScene}");
					break;
			}
		}
	}
}
