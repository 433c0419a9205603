/*
 * Exit-button behaviour in the portal scene: it loads the map in classic start mode and passes the
 * portal scene id in the map parameters.
 */
using Map;

namespace Scenes.Modules.MainControls.Exit
{
	public class PortalClickHandler : IClickHandler
	{
		public void Handle()
		{
		    ScenesManager.LoadScene(SceneId.Map, new MapParams(SceneId.Portal, MapStartMode.Classic, null));
		}
	}
}
