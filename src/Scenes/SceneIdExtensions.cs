// The game's own code, written from its callers: the analytics fillers and the metaworld win
// window ask whether the current scene is a metaworld scene.
namespace Scenes
{
	public static class SceneIdExtensions
	{
		/// <summary>
		/// True for the scenes of both metaworld versions.
		/// </summary>
		public static bool IsAnyMetaworld(this SceneId sceneId)
		{
			return sceneId == SceneId.Metaworld || sceneId == SceneId.MetaworldV2;
		}
	}
}
