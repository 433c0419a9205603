/*
 * Drives scene changes. LoadScene stores the target's parameters, records the last and current
 * scene, and shows the full loader with its collider and loading text. It then closes and destroys
 * all windows, sets IsLoading and hands the scene name to Unity's SceneManager. When the new scene
 * later publishes SceneInitialized, a handler calls UpdateLoader and PublishSceneChangedEvent,
 * which set the per-scene loader state, clear IsLoading and announce the change. The same view
 * also hosts the logo animation coroutine and triggers unloading of unused assets after each level
 * load.
 */
using System.Collections;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Scenes.Events;
using Mitaro.TreasureHunters.Scenes.EventHandlers;
using Mitaro.TreasureHunters.Windows;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

namespace Mitaro.TreasureHunters.Scenes
{
    public class ScenesController : IScenesController, IInitializable
    {
        private readonly ScenesView _view;
        private readonly SceneParamsRepository _sceneParamsRepository;
        private readonly IWindowsController _windowsController;

        private SceneId _currentScene;
        private SceneId _lastScene;
        

        public ScenesController(ScenesView view, SceneParamsRepository sceneParamsRepository, IWindowsController windowsController)
        {
            _view = view;
            _sceneParamsRepository = sceneParamsRepository;
            _windowsController = windowsController;
        }
        
        public void Initialize()
        {
            EventSubscriptions.Add<ShowSceneWhenInitialized>();
            EventSubscriptions.Add<FixLogoPositionWhenLangChanged>();
            
            // The view calls this action on every level load, so it must be set before the first
            // scene change.
            _view.LevelLoadedAction = OnSceneLoaded;
        } 
            
        public SceneId CurrentScene => _currentScene;
        
        public bool IsLoading { get; set; }

        public void LoadScene(SceneId scene, BaseSceneParams @params = null)
        {
            // Null parameters are stored too, replacing whatever the previous visit to this scene
            // left.
            _sceneParamsRepository.AddParams(scene, @params);
            _lastScene = _currentScene;
            // CurrentScene already names the target while loading is still in progress.
            _currentScene = scene;

            var sceneName = GetSceneName(scene);

            _view.Loader.transform.localPosition = _view.DefaultLoaderPosition;
            // During loading the collider and text are on as well, and UpdateLoader later turns
            // both off.
            EnableLoader(true, true, true);

            _windowsController.CloseWindowsInstantly();
            _windowsController.DestroyAllWindows();
            
            IsLoading = true;
            SceneManager.LoadScene(sceneName);
        }

        public void RestartScene(BaseSceneParams @params = null)
        {
            // Reloads the current scene, and the new parameters replace the stored ones.
            LoadScene(_currentScene, @params);
        }

        public void UpdateLoader()
        {
            // Every SceneId that is reached must have a LoaderSceneData entry, since the result is
            // used directly.
            var loaderData = _view.GetLoaderSceneData(_currentScene);
            EnableLoader(loaderData.IsShowed, false, false);
            
            if (!loaderData.IsShowed) return;
            
            _view.Loader.transform.localPosition = loaderData.Position;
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
            // Only the current language's animations are reset, to zero position and identity
            // rotation.
            var animationData = _view.GetLoaderAnimationData(LanguageController.GetCurrentLanguage());
            foreach (var animator in animationData.Animations)
            {
                animator.transform.localPosition = Vector3.zero;
                animator.transform.localRotation = Quaternion.identity;
            }
        }

        private IEnumerator AnimateLogoCoroutine()
        {
            var animationData = _view.GetLoaderAnimationData(LanguageController.GetCurrentLanguage());
            
            // All words are first moved far off screen (y 10000) and then played one after
            // another, PauseBetweenWords seconds apart.
            animationData.Animations.ForEach(animator => animator.transform.localPosition = new Vector3(0, 10000, 0));
            foreach (var animator in animationData.Animations)
            {
                animator.Play();
                yield return new WaitForSeconds(animationData.PauseBetweenWords);
            }
        }

        private void EnableLoader(bool graphicsValue, bool colliderValue, bool textValue)
        {
            _view.Loader.SetActive(graphicsValue);         //graphics
            _view.LoaderCollider.gameObject.SetActive(colliderValue);    //collider
            _view.LoadingTextObject.SetActive(textValue);  //text
        }

        private void OnSceneLoaded()
        {
            Resources.UnloadUnusedAssets();
        }
        
        private string GetSceneName(SceneId scene)
        {
            switch (scene)
            {
                case SceneId.Game:
                    return "Game";
                case SceneId.Map:
                    return "Map";
                case SceneId.Menu:
                    return "Menu";
                case SceneId.Preloader:
                    return "Preloader";
                case SceneId.Metaworld:
                    return "Metaworld";
                case SceneId.MetaworldV2:
                    return "MetaworldV2";
                default:
                    return string.Empty;
            }
        }
    }
}
