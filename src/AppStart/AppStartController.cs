/*
 * Runs application startup. Initialize sets the frame rate and sleep timeout and keeps the start
 * view alive across scene loads. It then sends the startup analytics and AppsFlyer events in a
 * fixed order around the UserDataHolder loads. PostInitialize then opens the menu scene.
 */
using Appsflyer;
using Scenes;
using UnityEngine;
using Zenject;
using Social;
using Analytics.Main;
using ApplicationUpdate;

namespace AppStart
{
	public class AppStartController : IInitializable, IPostInitializable
	{
		private readonly AppStartView _view;
		private readonly IScenesController _scenesController;
		private readonly IMainAnalyticsController _mainAnalyticsController;
		private readonly AppsFlyerController _appsFlyerController;
		private readonly IApplicationUpdateController _applicationUpdateController;

		public AppStartController(AppStartView view, IScenesController scenesController, IMainAnalyticsController mainAnalyticsController, 
			AppsFlyerController appsFlyerController, IApplicationUpdateController applicationUpdateController)
		{
			_view = view;
			_scenesController = scenesController;
			_mainAnalyticsController = mainAnalyticsController;
			_appsFlyerController = appsFlyerController;
			_applicationUpdateController = applicationUpdateController;
		}

		public void Initialize()
		{
			Application.targetFrameRate = 60;
			Screen.sleepTimeout = SleepTimeout.NeverSleep;
			
			Object.DontDestroyOnLoad(_view);
			
			// The run events are sent before options and user data are loaded. The init-level
			// event comes after LoadOptions, and the init-user and app-start events come after
			// LoadUserData.
			_mainAnalyticsController.SendRunLevelEvent();
            
			_appsFlyerController.SendEvent("run");
			UserDataHolder.LoadOptions();
			_mainAnalyticsController.SendInitLevelEvent();
            
			UserDataHolder.LoadUserData();
			_mainAnalyticsController.SendInitUserEvent();
			_mainAnalyticsController.SendAppStartEvent();
			// This call reads the data holder that ApplicationUpdateController.Initialize creates,
			// so that controller must be initialized already. Its installer gives it priority
			// -100, and this controller has -99.
			_applicationUpdateController.SendEventIfUpdatedFromApplication();
		}

		public void PostInitialize()
		{
			_scenesController.LoadScene(SceneId.Menu);
		}
	}
}
