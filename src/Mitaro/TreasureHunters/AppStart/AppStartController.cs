/*
 * Runs startup work when the container initializes. It sets a 60 fps target, keeps the screen
 * awake, keeps the start view alive across scene loads, and sends the startup analytics events.
 * The steps are interleaved with loading: options load before the init-level event is sent, and
 * user data loads before the init-user event. Loading the menu waits for PostInitialize, which
 * Zenject calls after every Initialize has run, so the scene change starts only when all startup
 * work is done.
 */
using UnityEngine;
using Zenject;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Scenes;

namespace Mitaro.TreasureHunters.AppStart {
	public class AppStartController : IInitializable, IPostInitializable {
		private readonly AppStartView _view;
		private readonly IScenesController _scenesController;
		private readonly IMainAnalyticsController _mainAnalyticsController;
		private readonly Appsflyer.AppsFlyerController _appsFlyerController;
		private readonly ApplicationUpdate.IApplicationUpdateController _applicationUpdateController;
		
		public AppStartController(AppStartView view, IScenesController scenesController, IMainAnalyticsController mainAnalyticsController,
		                          Appsflyer.AppsFlyerController appsFlyerController, ApplicationUpdate.IApplicationUpdateController applicationUpdateController) {

			_view = view;
			_scenesController = scenesController;
			_mainAnalyticsController = mainAnalyticsController;
			_appsFlyerController = appsFlyerController;
			_applicationUpdateController = applicationUpdateController;
		}

		public void Initialize() {
			Application.targetFrameRate = 60;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			Object.DontDestroyOnLoad(_view);
			
			_mainAnalyticsController.SendRunLevelEvent();
			_appsFlyerController.SendEvent("run");
			
			UserDataHolder.LoadOptions();
			
			_mainAnalyticsController.SendInitLevelEvent();

			UserDataHolder.LoadUserData();
			_mainAnalyticsController.SendInitUserEvent();

			_mainAnalyticsController.SendAppStartEvent();
			// This compares the running version with the one saved when the store was opened, and
			// sends the update-completed event if it is higher.
			_applicationUpdateController.SendEventIfUpdatedFromApplication();
		}

		public void PostInitialize() {
			_scenesController.LoadScene(SceneId.Menu);
		}
	}
}
