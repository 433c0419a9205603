/*
 * Switches Unity scenes and drives the loading overlay and the per-language logo animation.
 * LoadScene stores the params for the target scene and moves the current scene into the last
 * scene. It then shows the loader with collider and text at its default position, closes and
 * destroys all windows, and loads the scene by name. Afterwards UpdateLoader keeps or hides only
 * the loader graphics using per-scene data from ScenesView, and PublishSceneChangedEvent reports
 * the last and current scene. Initialize hooks OnSceneLoaded into the view's level-loaded
 * callback, and it unloads unused assets.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using Zenject;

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
        EventSubscriptions.Add<EventHandlers.ShowSceneWhenInitialized>();
        EventSubscriptions.Add<EventHandlers.FixLogoPositionWhenLangChanged>();

        // Must be set before any scene load finishes, because ScenesView invokes LevelLoadedAction
        // without a null check.
        _view.LevelLoadedAction = OnSceneLoaded;
    }

    public SceneId CurrentScene { get { return _currentScene; } }

    public void LoadScene(SceneId scene, BaseSceneParams @params = null)
    {
        // Params are stored before loading so the new scene can read them. A null argument
        // replaces any earlier params for that scene.
        _sceneParamsRepository.AddParams(scene, @params);

        // RestartScene also comes through here, so after a restart the last and current scene are
        // the same.
        _lastScene = _currentScene;
        _currentScene = scene;

        var sceneName = GetSceneName(scene);

        _view.Loader.transform.localPosition = _view.DefaultLoaderPosition;
        // All three parts are on while loading; UpdateLoader later turns the collider and text
        // off.
        EnableLoader(true, true, true);


        _windowsController.CloseWindowsInstantly();
        _windowsController.DestroyAllWindows();
        // An unmatched SceneId reaches this call as an empty name from GetSceneName.
        SceneManager.LoadScene(sceneName);
    }

    public void RestartScene(BaseSceneParams @params)
    {
        LoadScene(_currentScene, @params);
    }

    public void UpdateLoader()
    {
        // GetLoaderSceneData returns null for a scene with no entry, so each scene used here needs
        // one in ScenesView.LoaderData.
        var data = _view.GetLoaderSceneData(_currentScene);
        EnableLoader(data.IsShowed, false, false);

        if (!data.IsShowed)
            return;

        _view.Loader.transform.localPosition = data.Position;
    }

    public void PublishSceneChangedEvent()
    {
        EventPublisher.Publish(new Events.SceneChanged(_lastScene, _currentScene));
    }

    public void AnimateLogo()
    {
        _view.StartCoroutine(AnimateLogoCoroutine());
    }

    public void FixLogoPosition()
    {
        // Needs an animation entry for the current language, or data is null here.
        var data = _view.GetLoaderAnimationData(LanguageController.GetCurrentLanguage());

        foreach (var animation in data.Animations)
        {
            animation.transform.localPosition = Vector3.zero;
            animation.transform.localRotation = Quaternion.identity;
        }
    }

    private IEnumerator AnimateLogoCoroutine()
    {
        var animationData = _view.GetLoaderAnimationData(LanguageController.GetCurrentLanguage());

        foreach (var animator in animationData.Animations)
        {
            animator.Play();
            // The pause also follows the last word, so the coroutine ends one pause after the
            // final Play.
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
        switch (scene)
        {
            case SceneId.Game: return "Game";
            case SceneId.Map: return "Map";
            case SceneId.Menu: return "Menu";
            case SceneId.Preloader: return "Preloader";
            default: return string.Empty;
        }
    }
}
