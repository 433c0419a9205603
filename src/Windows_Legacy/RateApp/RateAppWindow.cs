/*
 * Rate-app prompt that opens the store page for the current platform, records that the rate button
 * was pressed and closes itself. With no network it opens the no-internet window instead and stays
 * open. On close it runs the optional callback from its params.
 */
namespace Windows_Legacy.RateApp {
    using Models.Roots.Players.Other;
    using UnityEngine;
    using Zenject;

    public class RateAppWindow : BaseWindow {
        [Inject] private readonly OtherModel _other;
        private RateAppWindowParams _params;

        public override void Initialize(BaseWindowParams @params) {
            base.Initialize(@params);
            _params = @params as RateAppWindowParams;
        }

        public override void OnClose() {
            base.OnClose();
            // _params must come from RateAppWindowParams; a null Callback is skipped.
            if (_params.Callback != null) {
                _params.Callback();
            }
        }

        private void RateButtonClick() {
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }
            // The editor uses the Android link; any platform outside the listed three keeps the
            // empty string passed to OpenURL.
            var urlString = string.Empty;
            switch (Application.platform) {
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.Android:
                    urlString = "market://details?id=com.example.game";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    urlString = "itms-apps://itunes.apple.com/app/idYOUR_APP_ID";
                    break;
            }
            Application.OpenURL(urlString);
            // The flag is set and the model marked dirty after the store page is opened, and
            // before the window closes.
            _other.RateButtonWasPressed = true;
            _other.SetDirty();
            WindowsManager.CloseWindow(WindowType.RateApp, true);
        }
    }
}
