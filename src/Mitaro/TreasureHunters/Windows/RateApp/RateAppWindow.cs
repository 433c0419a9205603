/*
 * Asks the player to rate the app. The rate button opens the platform store page, records the
 * press and closes the window, and any close runs the callback from the params if one was given.
 */
using UnityEngine;
using Mitaro.TreasureHunters.Language;

namespace Mitaro.TreasureHunters.Windows.RateApp
{
	public class RateAppWindow : BaseWindow
	{
		[Zenject.Inject]
		private readonly AppRate.IAppRateController _appRateController;

		private RateAppWindowParams _params;

		public RateAppWindow() {}

		public override void Initialize(BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as RateAppWindowParams;
		}

		public override void OnClose()
		{
			base.OnClose();

			if (_params.Callback != null)
			{
				_params.Callback();
			}
		}

		void RateButtonClick()
		{
			// When offline, the no-internet window opens and this window stays open, with nothing
			// recorded.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}

			var targetUrl = string.Empty;
			switch (Application.platform)
			{
                // The Windows editor shares the Android branch.
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.Android:
		    		targetUrl = "market://details?id=" + "com.example.game";
					break;
				case RuntimePlatform.IPhonePlayer:
					targetUrl = @"itms-apps://itunes.apple.com/app/id" + "APP_STORE_ID";
					break;
			}

			Application.OpenURL(targetUrl);
			_appRateController.SetAppRateButtonPressed();

			_windowsController.CloseWindow(WindowType.RateApp, true, false);
		}
	}
}
