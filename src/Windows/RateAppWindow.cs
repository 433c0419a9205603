/*
 * Rate-the-app prompt. The rate button checks connectivity, opens the store page for the running
 * platform, records the press and closes the window. Closing by any path runs the caller's
 * optional callback after the base close.
 */
using UnityEngine;

namespace Windows {
    public class RateAppWindow : BaseWindow
    {
        private RateAppWindowParams _params;
        public override void Initialize(BaseWindowParams @params) {
            base.Initialize(@params);
            _params = @params as RateAppWindowParams;
        }

        public override void OnClose() {
            base.OnClose();
            if (_params.Callback != null) {
                _params.Callback();
            }
        }

        private void RateButtonClick()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            // Platforms not listed below keep this empty string as the URL.
            string url = string.Empty;
            switch (Application.platform)
            {
                // The Windows editor uses the Android store link.
                case RuntimePlatform.WindowsEditor:
                case RuntimePlatform.Android:
                    url = "market://details?id=com.example.game";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    url = "itms-apps://itunes.apple.com/app/id0000000000";
                    break;
            }
            Application.OpenURL(url);
            ViralController.ReportAppRatePressed();
            _windowsController.CloseWindow(WindowType.RateApp, changeTimeScale: true);
        }
    }
}
