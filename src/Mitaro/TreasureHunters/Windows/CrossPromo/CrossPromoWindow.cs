/*
 * Shows a cross-promotion banner for another app, built from a JSON description and a preloaded
 * sprite. The play button tries to launch the promoted app through the Android package manager and
 * falls back to opening its URL. Both buttons tell the cross-promo controller whether the user
 * took the offer, then close the window. A caller callback, if set, runs on close and also turns
 * off the fade-in.
 */
using System;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.CrossPromo;
using UnityEngine;
using Zenject;
using Application = UnityEngine.Application;

namespace Mitaro.TreasureHunters.Windows.CrossPromo
{
    public class CrossPromoWindow : BaseWindow
    {
        public tk2dSprite Image;
        
        private string _url;
        private string _customSchemeUrl;
        private Action<bool> _clickCallback;
        private string _projectName;
        private CrossPromoWindowParams _params;
        private bool _isAppPaused;

        #region Inject

        [Inject] private CrossPromoController _crossPromoController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;

        #endregion

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _params = @params as CrossPromoWindowParams;
            // Keys read from the promo JSON: the project slug for analytics, the fallback URL and
            // the value passed as the package name to launch.
            _projectName = _params.Json.ToString("ProjectSlug");
            _url = _params.Json.ToString("Url");
            _customSchemeUrl = _params.Json.ToString("CustomSchemeUrl");

            // The cached sprite is moved under this window, scaled, centred and made visible;
            // Image only takes its collection and stays hidden.
            _params.CachedSprite.transform.parent = transform;
            _params.CachedSprite.transform.localScale = new Vector2(90, 90);
            _params.CachedSprite.transform.localPosition = new Vector3(0, 0, 0);
            _params.CachedSprite.GetComponent<MeshRenderer>().enabled = true;

            Image.SetSprite(_params.CachedSprite.Collection, 0);
            Image.GetComponent<MeshRenderer>().enabled = false;
        }

        public override void OnClose()
        {
            base.OnClose();
            if (_params.Callback != null)
            {
                _params.Callback.Invoke();
            }
        }

        private void PlayButtonClicked()
        {
            try
            {
                bool catched = false;
                // Passed as the Android package name to getLaunchIntentForPackage.
                var package = @_customSchemeUrl;
                AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject obj = jc.GetStatic<AndroidJavaObject>("currentActivity");
                var manager = obj.Call<AndroidJavaObject>("getPackageManager");
                AndroidJavaObject launchIntent = null;
                try
                {
                    launchIntent = manager.Call<AndroidJavaObject>("getLaunchIntentForPackage", package);
                }
                catch (Exception)
                {
                    // An exception from the lookup opens the URL instead of starting an activity.
                    catched = true;
                }
                if (catched)
                {
                    Application.OpenURL(_url);
                }
                else
                {
                    obj.Call("startActivity", launchIntent);
                }
                jc.Dispose();
                obj.Dispose();
                manager.Dispose();
                if (launchIntent != null)
                {
                    launchIntent.Dispose();
                }
            }
            catch (Exception)
            {
                // Any exception anywhere in the block above, including from the Java bridge calls,
                // also falls back to opening _url.
                Application.OpenURL(_url);
            }
            // Reports true before closing, whereas the close button reports false after closing.
            _crossPromoController.CrossPromoWindowClosed(true);
            CloseCrossPromoWindow();
            _mainAnalyticsController.SendCrossPromoOpenAppEvent(_projectName, CrossPromoType.CrossPromo, 0);
        }

        private void CloseButtonClicked()
        {
            CloseCrossPromoWindow();
            _crossPromoController.CrossPromoWindowClosed(false);
        }

        private void CloseCrossPromoWindow()
        {
            // Fades in only when no callback is waiting to run after the close.
            bool needFadeIn = _params.Callback == null;
            _windowsController.CloseWindow(WindowType.CrossPromo, needFadeIn, false);
        }
    }
}
