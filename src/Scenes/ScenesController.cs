/*
 * Drives scene changes. LoadScene stores the scene's parameters, records the previous and new
 * scene, shows the loader with its collider and loading text, clears all windows and loads the
 * scene by name. The loader stays up until UpdateLoader and then PublishSceneChangedEvent run, and
 * the latter clears IsLoading. The controller also plays and resets the per-language logo
 * animations.
 */
using System.Collections;
using Scenes.Events;
using Windows;
using Zenject;

namespace Scenes
{
    using Language;
    using UnityEngine;
    using UnityEngine.SceneManagement;

    public class ScenesController : IScenesController, IInitializable
    {
        private readonly ScenesView _view;
        private readonly SceneParamsHolder _sceneParamsHolder;
        private readonly IWindowsController _windowsController;

        private SceneId _currentScene;
        private SceneId _lastScene;

        public ScenesController(ScenesView view, SceneParamsHolder sceneParamsHolder, IWindowsController windowsController)
        {
            _view = view;
            _sceneParamsHolder = sceneParamsHolder;
            _windowsController = windowsController;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<EventHandlers.ShowSceneWhenInitialized>();
            EventSubscriptions.Add<EventHandlers.FixLogoPositionWhenLangChanged>();
            // The view forwards Unity's level-loaded message here, so unused assets are released
            // after each load.
            _view.LevelLoadedAction = OnSceneLoaded;
        }

        public SceneId CurrentScene => _currentScene;
        public bool IsLoading { get; set; }

        public void LoadScene(SceneId scene, BaseSceneParams @params = null)
        {
            // Params are stored even when null, replacing anything left from an earlier load of
            // the same scene.
            _sceneParamsHolder.AddParams(scene, @params);

            _lastScene = _currentScene;
            _currentScene = scene;
            // The scene name is the enum member's name, so each SceneId member must match a scene
            // name in the build.
            string levelName = GetSceneName(scene);

            _view.Loader.transform.localPosition = _view.DefaultLoaderPosition;
            // Graphics, blocking collider and loading text all show during the load.
            EnableLoader(true, true, true);

            _windowsController.CloseWindowsInstantly();
            _windowsController.DestroyAllWindows();

            IsLoading = true;
            SceneManager.LoadScene(levelName);
        }

        public void RestartScene(BaseSceneParams @params = null)
        {
            // Reloading also sets the last scene to the current one.
            LoadScene(_currentScene, @params);
        }

        public void UpdateLoader()
        {
            ScenesView.LoaderSceneData loaderSceneData = _view.GetLoaderSceneData(_currentScene);

            // After loading, the collider and text are always hidden, and the graphics stay only
            // when this scene's data says so. The view needs an entry for every scene, because the
            // lookup result is used directly.
            EnableLoader(loaderSceneData.IsShowed, false, false);

            if (!loaderSceneData.IsShowed)
            {
                return;
            }

            // A shown loader moves to the scene's configured position.
            _view.Loader.transform.localPosition = loaderSceneData.Position;
        }

        public void PublishSceneChangedEvent()
        {
            IsLoading = false;
            EventPublisher.Publish(new SceneChangedEvent(_lastScene, _currentScene));
        }

        public void AnimateLogo()
        {
            _view.StartCoroutine(AnimateLogoCoroutine());
        }

        public void FixLogoPosition()
        {
            ScenesView.LoaderAnimationData loaderAnimationData = _view.GetLoaderAnimationData(LanguageController.GetCurrentLanguage());

            foreach (Animation animation in loaderAnimationData.Animations)
            {
                animation.transform.localPosition = Vector3.zero;
                animation.transform.localRotation = Quaternion.identity;
            }
        }

        private IEnumerator AnimateLogoCoroutine()
        {
            ScenesView.LoaderAnimationData animationData = _view.GetLoaderAnimationData(LanguageController.GetCurrentLanguage());
            // Every animation object is first moved off screen to y 10000. Each is then played in
            // list order, with PauseBetweenWords seconds between starts.
            animationData.Animations.ForEach(animator => animator.transform.localPosition = new Vector3(0f, 10000f, 0f));

            foreach (Animation animator in animationData.Animations)
            {
                animator.Play();
                yield return new WaitForSeconds(animationData.PauseBetweenWords);
            }
        }

        private void EnableLoader(bool graphicsValue, bool colliderValue, bool textValue)
        {
            _view.Loader.SetActive(graphicsValue);
            _view.LoaderCollider.gameObject.SetActive(colliderValue);
            _view.LoadingTextObject.SetActive(textValue);
        }

        private void OnSceneLoaded()
        {
            Resources.UnloadUnusedAssets();
        }

        private string GetSceneName(SceneId scene)
        {
            return scene.ToString();
        }
    }
}
