/*
 * Settings-button behaviour during match-3: it opens the settings window, but a click does nothing
 * while the board controls are locked.
 */
using Match3.ControlsLocking;
using Windows;
using Windows.Settings;

namespace Scenes.Modules.MainControls.Settings
{
	public class Match3ClickHandler : IClickHandler
	{
		public void Handle()
		{
			if ( ControlsLocker.IsLocked() ) return;

			WindowsManager.OpenWindow(WindowId.Settings);
		}
	}
}
