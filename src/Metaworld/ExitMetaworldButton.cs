/*
 * Anchor button that leaves the metaworld for the Map scene. It passes the current metaworld scene
 * id in MapParams and has no state to refresh.
 */
using Scenes;
using Windows;
using Map;

namespace Metaworld
{
	public class ExitMetaworldButton : BaseAnchorButton
	{
		[Zenject.Inject]
		private IScenesController _scenesController;
		
		[Zenject.Inject]
		private IMetaworldController _metaworldController;
		
		public override void UpdateState()
		{
			
		}

		private void OnClick()
		{
			_scenesController.LoadScene(SceneId.Map, new MapParams(MapEntryMode.None, _metaworldController.GetCurrentMetaworldSceneId(), null));
		}
	}
}
