/*
 * Loads or restarts scenes with optional parameters, exposes the current scene and a loading flag,
 * and drives the loader, logo and scene-changed publishing.
 */
using UnityEngine;
using DG.Tweening;

namespace Mitaro.TreasureHunters.Scenes {
	public interface IScenesController {
		SceneId CurrentScene { get; }
		bool IsLoading { get; }

		void LoadScene (SceneId scene, BaseSceneParams @params = null);
		void RestartScene (BaseSceneParams @params = null);
		void UpdateLoader ();
		void PublishSceneChangedEvent();
		void AnimateLogo ();
		void FixLogoPosition ();
	}
}
