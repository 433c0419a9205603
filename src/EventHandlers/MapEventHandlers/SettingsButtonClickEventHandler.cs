/*
 * Handles SettingsButtonClickEvent by opening the settings window through the windows controller;
 * unlike the quest and mail handlers, it does no connectivity check.
 */
using Events.MapEvents;
using Windows;

namespace EventHandlers.MapEventHandlers
{
	public class SettingsButtonClickEventHandler : IEventHandler<SettingsButtonClickEvent>
	{
		private readonly IWindowsController _windowsController;

		public SettingsButtonClickEventHandler(IWindowsController windowsController)
		{
			_windowsController = windowsController;
		}

		public void Handle(SettingsButtonClickEvent eventMessage)
		{
			_windowsController.OpenWindow(WindowType.Settings);
		}
	}
}
