/*
 * Carries the previous and the new scene, and ScenesController publishes it when a loaded scene
 * reports initialization.
 */
namespace Mitaro.TreasureHunters.Scenes.Events
{
	public class SceneChangedEvent
	{
		public SceneChangedEvent(SceneId lastScene, SceneId newScene)
		{
			LastScene = lastScene;
			NewScene = newScene;
		}

	    public SceneId LastScene { get; private set; }
	    public SceneId NewScene { get; private set; }
	}
}
