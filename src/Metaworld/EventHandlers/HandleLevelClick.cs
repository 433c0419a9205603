/*
 * Reacts to a metaworld level click. Clicks are ignored while any window is open. In a V1
 * metaworld, clicking the player's current opened level publishes GameStartRequired with FromMap
 * and skips the start window, while any other level opens LevelStart. In V2, a locked metaworld
 * opens MetaworldV2Locked, otherwise LevelStartMetaworldV2 with the clicked level.
 */
using GameStart.Events;
using Windows;
using Map;
using Game;
using Scenes;

namespace Metaworld.EventHandlers
{
	public class HandleLevelClick : IEventHandler<Events.LevelClicked>
	{
		private readonly IWindowsController _windowsController;
		private readonly IScenesController _scenesController;
		private readonly IMetaworldController _metaworldController;

		public HandleLevelClick(IWindowsController windowsController, IScenesController scenesController, IMetaworldController metaworldController)
		{
			_windowsController = windowsController;
			_scenesController = scenesController;
			_metaworldController = metaworldController;
		}

		public void Handle(Events.LevelClicked eventMessage)
		{
			// Dropping the click here keeps a second window from opening over the one already
			// shown.
			if (_windowsController.IsAnyWindowOpened())
				return;
			
			OpenedLevelData metaworldOpenedLevel = UserDataHolder.GetMetaworldOpenedLevel(_metaworldController.GetLevelTypeForCurrentMetaworld());
			
			// Example: with OpenedLevel 3, clicking level 3 starts the game at once, while
			// clicking level 1 opens the LevelStart window.
			bool isJustOpenedLevel = metaworldOpenedLevel.OpenedLevel == eventMessage.Level;
			
			if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V1)
			{
				if (isJustOpenedLevel)
				{
					EventPublisher.Publish(new global::GameStart.Events.GameStartRequired(new GameParams(0, eventMessage.Level, _metaworldController.GetLevelTypeForCurrentMetaworld(), LevelStartCallType.FromMap)));
				}
				else
				{
					_windowsController.OpenWindow(WindowType.LevelStart, new global::Windows.LevelStart.LevelStartWindowParams(0, eventMessage.Level, _metaworldController.GetLevelTypeForCurrentMetaworld()));
				}
			}
			else if (_metaworldController.IsMetaworldLocked())
			{
				_windowsController.OpenWindow(WindowType.MetaworldV2Locked, null);
			}
			else
			{
				_windowsController.OpenWindow(WindowType.LevelStartMetaworldV2, new global::Windows.LevelStart.LevelStartWindowParams(0, eventMessage.Level, _metaworldController.GetLevelTypeForCurrentMetaworld()));
			}
		}
	}
}
