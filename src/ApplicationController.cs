/*
 * Runs once at startup as a Zenject IInitializable. It sets frame rate and screen sleep, keeps the
 * view alive across scenes, and registers global event handlers. It then loads options and user
 * data, sending an analytics event after each step, before opening the menu scene. Afterwards it
 * turns the view's application pause callbacks into analytics events and published events.
 */
using UnityEngine;
using Zenject;
using ApplicationUpdate;
using Appsflyer;
using Scenes;

public class ApplicationController : IInitializable
{
    private readonly ApplicationView _view;

    private readonly IScenesController _scenesController;

    private readonly IRemoteLevelLoadingController _remoteLevelLoadingController;

    private readonly IAnalyticsController _analyticsController;

    private readonly AppsFlyerController _appsFlyerController;

    private readonly IApplicationUpdateController _applicationUpdateController;

    private LevelLoadingController _levelLoader;

    public ApplicationController(ApplicationView view, IScenesController scenesController, IRemoteLevelLoadingController remoteLevelLoadingController, IAnalyticsController analyticsController, AppsFlyerController appsFlyerController, IApplicationUpdateController applicationUpdateController)
    {
        _view = view;
        _scenesController = scenesController;
        _remoteLevelLoadingController = remoteLevelLoadingController;
        _analyticsController = analyticsController;
        _appsFlyerController = appsFlyerController;
        _applicationUpdateController = applicationUpdateController;
    }

    public void Initialize()
    {
        Application.targetFrameRate = 60;
        // A sleepTimeout of -1 is Unity's SleepTimeout.NeverSleep, which keeps the screen on.
        Screen.sleepTimeout = -1;
        // Keeps the view, and with it the pause callback, alive when LoadScene replaces the
        // current scene.
        Object.DontDestroyOnLoad(_view);
        _analyticsController.SendRunLevelEvent();
        _appsFlyerController.SendEvent("run");
        EventSubscriptions.Add<EventHandlers.OpenLivesWindow>();
        EventSubscriptions.Add<EventHandlers.OpenBankWindow>();
        EventSubscriptions.Add<EventHandlers.UpdateAllSavedDataEventHandler>();
        EventSubscriptions.Add<EventHandlers.OnApplicationPausedHandler>();
        _view.OnApplicationPauseAction = OnApplicationPaused;
        InitializeAppmetrica();
        // Options load before user data, and each init event goes out right after the load it
        // follows. Keep this order when adding steps.
        UserDataHolder.LoadOptions();
        _analyticsController.SendInitLevelEvent();
        UserDataHolder.LoadUserData();
        _analyticsController.SendInitUserEvent();
        _scenesController.LoadScene(SceneId.Menu, null);
        _analyticsController.SendAppStartEvent();
        _applicationUpdateController.SendEventIfUpdatedFromApplication();
    }

    private void InitializeAppmetrica()
    {
        Object.Instantiate(_view.AppmetricaAndroidPrefab);
    }

    private void OnApplicationPaused(bool isPaused)
    {
        // Pause callbacks that arrive before any scene has loaded are ignored.
        if (_scenesController.CurrentScene == SceneId.None)
        {
            return;
        }
        // A pause sends the deactivate event. A resume sends the activate event and publishes
        // UpdateAllSavedDataEvent, which goes to the handler subscribed in Initialize.
        if (isPaused)
        {
            _analyticsController.SendAppDeactivateSystemEvent();
            EventPublisher.Publish(new Events.OnApplicationPausedEvent());
        }
        else
        {
            _analyticsController.SendAppActivateSystemEvent();
            EventPublisher.Publish(new Events.UpdateAllSavedDataEvent());
        }
    }
}
