/*
 * When the metaworld finishes initializing, creates inactive windows that the scene may open
 * later. It creates the tutorial window if it is not completed, the win window when
 * IsLevelPassed(0, 5, Metaworld) holds, and one level-start variant.
 */
using Metaworld.Events;
using Windows;

namespace Metaworld.EventHandlers
{
	public class CreateInactiveWindowsWhenMetaworldInitialized : IEventHandler<MetaworldInitialized>
	{
		private readonly IMetaworldController _metaworldController;
		private readonly IWindowsController _windowsController;

		public CreateInactiveWindowsWhenMetaworldInitialized(IMetaworldController metaworldController, IWindowsController windowsController)
		{
			_metaworldController = metaworldController;
			_windowsController = windowsController;
		}

		public void Handle(MetaworldInitialized eventMessage)
		{
			if(_metaworldController.MetaworldTutorialWindowCompleted == false)
				_windowsController.CreateInactiveWindow(WindowType.MetaworldTutorial);
			
			if(true == UserDataHolder.IsLevelPassed(0, 5, LevelType.Metaworld))
				_windowsController.CreateInactiveWindow(WindowType.MetaworldWin);
			
			// Picks the same window type that HandleLevelClick opens for this version and lock
			// state.
			if (_metaworldController.GetCurrentMetaworldType() == MetaworldType.V1)
				_windowsController.CreateInactiveWindow(WindowType.LevelStart);
			else
			{
				if (_metaworldController.IsMetaworldLocked() == false)
					_windowsController.CreateInactiveWindow(WindowType.LevelStartMetaworldV2);
				else
					_windowsController.CreateInactiveWindow(WindowType.MetaworldV2Locked);
			}
		}
	}
}
