namespace Scenes
{
	public interface IScenesController
	{
		SceneId CurrentScene { get; }

		/// <summary>
		/// Check this before calling LoadScene to avoid starting overlapping loads.
		/// </summary>
		bool IsLoading       { get; }

		/// <summary>
		/// Passing null gives no scene-specific parameters.
		/// </summary>
		void LoadScene            (SceneId scene, BaseSceneParams @params = null);

		void RestartScene         ( BaseSceneParams @params = null );

		void UpdateLoader         ();

		void PublishSceneChangedEvent ();

		void AnimateLogo ();

		void FixLogoPosition ();
	}

	/// <summary>
	/// Each metaworld version has its own scene.
	/// </summary>
	public enum SceneId
	{
		Preloader,
		Menu,
		Map,
		Game,
		Metaworld,
		MetaworldV2,
		Digger,

		// The rewrite's scenes (ScenesManager); the primary's scene table has none of them.
		Match3,
		Portal,
		Comix,
		Intermediate,
		LevelEditor
	}
}
