/*
 * Exit-button behaviour on the map for non-mobile platforms: it opens the exit window without
 * parameters.
 */
using Windows;

namespace Scenes.Modules.MainControls.Exit
{
	public class GameroomMapClickHandler : IClickHandler
	{
		public void Handle()
		{
		    WindowsManager.OpenWindow(WindowId.Exit, null);
		}
	}
}
