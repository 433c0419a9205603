/*
 * Exit-button behaviour on the map for Android and iOS: it loads the menu scene instead of opening
 * a window.
 */
namespace Scenes.Modules.MainControls.Exit
{
	public class MobileMapClickHandler : IClickHandler
	{
		public void Handle()
		{
			ScenesManager.LoadScene(SceneId.Menu);
		}
	}
}
