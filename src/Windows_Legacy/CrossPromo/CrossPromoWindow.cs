/*
 * Shows a cross-promotion window for another app, built from a JSON description and a sprite that
 * was loaded beforehand. The play button tries to start the promoted app on Android through JNI
 * and opens the JSON's Url if that fails. It then tells CrossPromoController the result was
 * accepted, closes the window and sends an analytics event. The close button reports a decline
 * instead. The params' Callback runs when the window closes, and whether it is null also picks the
 * second argument passed to WindowsManager.CloseWindow.
 */
using Analytics_Legacy.Main;
using CrossPromo;
using JsonObject;
using Zenject;
using System;
using UnityEngine;

namespace Windows_Legacy.CrossPromo
{
    public class CrossPromoWindow : BaseWindow
    {
        /// <summary>
        /// Only the sprite collection is taken from this sprite in Initialize; after that its own
        /// renderer is switched off.
        /// </summary>
        public tk2dSprite Image;

        private string _url;
        private string _customSchemeUrl;
        private Action<bool> _clickCallback;
        private string _projectName;
        private CrossPromoWindowParams _params;
        private bool _isAppPaused;

        [Inject] private CrossPromoController _crossPromoController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            
            // If the params are not CrossPromoWindowParams, the cast gives null and the next line
            // throws a NullReferenceException.
            _params = @params as CrossPromoWindowParams;

            _projectName = _params.Json.ToString("ProjectSlug");
            _url = _params.Json.ToString("Url");
            _customSchemeUrl = _params.Json.ToString("CustomSchemeUrl");
            // The cached sprite is reparented under this window, scaled up to 90x90 and centred at
            // the origin, then made visible.
            _params.CachedSprite.transform.parent = transform;
            _params.CachedSprite.transform.localScale = new Vector2(90, 90);
            _params.CachedSprite.transform.localPosition = new Vector3(0, 0, 0);
            _params.CachedSprite.GetComponent<MeshRenderer>().enabled = true;
            // Image takes the cached sprite's collection at sprite id 0 and is then hidden, so the
            // cached sprite is what appears on screen.
            Image.SetSprite(_params.CachedSprite.Collection, 0);
            Image.GetComponent<MeshRenderer>().enabled = false;
        }

        public override void OnClose()
        {
            base.OnClose();
            // Callback is optional; a null callback also makes CloseCrossPromoWindow pass true as
            // its second argument.
            if (_params.Callback != null)
            {
                _params.Callback();
            }
        }
        
        private void PlayButtonClicked()
        {
            // Any exception from the JNI calls below falls through to opening _url in the outer
            // catch.
            try
            {
                bool isAppNotInstalled = false;
                // The CustomSchemeUrl value from the JSON is used as the Android package name for
                // the launch-intent lookup.
                string packageName = _customSchemeUrl;
                AndroidJavaClass unityPlayerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject currentActivity = unityPlayerClass.GetStatic<AndroidJavaObject>("currentActivity");
                AndroidJavaObject packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
                AndroidJavaObject launchIntent = null;

                try
                {
                    // If this lookup throws, the code opens the URL instead of starting an
                    // activity.
                    launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
                }
                catch (Exception exceptionTrayingStartActivity)
                {
                    isAppNotInstalled = true;
                }

                if (isAppNotInstalled)
                {
                    Application.OpenURL(_url);
                }
                else
                {
                    currentActivity.Call("startActivity", launchIntent);
                }

                // The JNI wrappers are released once they are used; launchIntent is null when the
                // lookup threw, hence the null-conditional.
                unityPlayerClass.Dispose();
                currentActivity.Dispose();
                packageManager.Dispose();
                launchIntent?.Dispose();
            }
            catch (Exception e)
            {
                Application.OpenURL(_url);
            }

            // The controller is told true before the window closes and the analytics event is
            // sent, and this happens on either launch path.
            _crossPromoController.CrossPromoWindowClosed(true);
            CloseCrossPromoWindow();
            _mainAnalyticsController.SendCrossPromoOpenAppEvent(_projectName, CrossPromoType.CrossPromo, 0);
        }

        private void CloseButtonClicked()
        {
            CloseCrossPromoWindow();
            // The window closes before the controller hears false, which is the reverse of the
            // order on the play path.
            _crossPromoController.CrossPromoWindowClosed(false);
        }
    
        private void CloseCrossPromoWindow()
        {
            // With no callback the window is treated as a web view, and that flag is passed to
            // CloseWindow.
            bool isWebView = _params.Callback == null;
            WindowsManager.CloseWindow(WindowType.CrossPromo, isWebView);
        }
    }
}
