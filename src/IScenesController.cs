/*
 * Loads or restarts scenes with optional params, exposes the current scene id, and drives loader
 * and logo display.
 */
using Windows;

public interface IScenesController
{
	SceneId CurrentScene
	{
		get;
	}

	void LoadScene(SceneId scene, BaseSceneParams @params = null);

	void RestartScene(BaseSceneParams @params);

	void UpdateLoader();

	void PublishSceneChangedEvent();

	void AnimateLogo();

	void FixLogoPosition();
}
