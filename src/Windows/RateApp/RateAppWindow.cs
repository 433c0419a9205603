/*
 * Asks the player to rate the app. The rate button opens the platform's store page, records that
 * it was pressed and closes the window. Every close runs the optional callback from the params.
 */
using AppRate;
using UnityEngine;
using Zenject;

namespace Windows.RateApp
{
	public class RateAppWindow : BaseWindow
	{
		[Inject] private readonly IAppRateController _appRateController;
		
		private RateAppWindowParams _params;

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
				_params.Callback.Invoke();
			}
		}

		private void RateButtonClick()
		{
			// Offline, the NoInternet window opens and this window stays, so nothing is recorded.
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}
			
			string url = string.Empty;

			switch (Application.platform)
			{
				// The Windows editor shares the Android store address.
				case RuntimePlatform.WindowsEditor:
				case RuntimePlatform.Android:
					url = "market://details?id=com.example.game";
					break;
				case RuntimePlatform.IPhonePlayer:
					url = "itms-apps://itunes.apple.com/app/id0000000000";
					break;
			}

			Application.OpenURL(url);
			_appRateController.SetAppRateButtonPressed();
			_windowsController.CloseWindow(WindowType.RateApp, true, false);
		}
	}
}
