/*
 * Signals that the given scene has finished setting up.
 */
namespace Scenes.Events
{
	public class SceneInitialized
	{
		public SceneInitialized(SceneId sceneId)
		{
			SceneId = sceneId;
		}

		public SceneId SceneId { get; private set; }
	}
}
