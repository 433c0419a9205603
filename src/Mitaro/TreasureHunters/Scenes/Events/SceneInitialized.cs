/*
 * Reports that the scene with the given SceneId has finished initializing.
 */
namespace Mitaro.TreasureHunters.Scenes.Events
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
