/*
 * Shows a promoted app with a preloaded sprite and either launches that app or opens its link.
 * Initialize reads the slug, the web URL and a package identifier from the JSON params, then moves
 * the cached sprite into the window. The play and close buttons both report to
 * CrossPromoController and close the window, and OnClose runs the optional callback from the
 * params.
 */
using System;
using JsonObject;
using UnityEngine;
using Zenject;
using CrossPromo;

namespace Windows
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
        
        [Inject] private CrossPromoController _crossPromoController;
        [Inject] private IAnalyticsController _analyticsController;

        #region Open/Close
        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            
            _params = @params as CrossPromoWindowParams;
            // ProjectSlug names the app in the analytics event, Url is the fallback link, and
            // CustomSchemeUrl is later passed to Android as a package name.
            _projectName = _params.Json.ToString("ProjectSlug");
            _url = _params.Json.ToString("Url");
            _customSchemeUrl = _params.Json.ToString("CustomSchemeUrl");
            
            // The cached sprite becomes a child centered in the window at scale 90. The window's
            // own Image only takes its sprite collection and stays hidden.
            _params.CachedSprite.transform.parent = transform;
            _params.CachedSprite.transform.localScale = new Vector2(90, 90);
            _params.CachedSprite.transform.localPosition = new Vector3(0f, 0f, 0f);
            _params.CachedSprite.GetComponent<MeshRenderer>().enabled = true;
            
            Image.SetSprite(_params.CachedSprite.Collection, 0);
            Image.GetComponent<MeshRenderer>().enabled = false;
        }

        public override void OnClose()
        {
            base.OnClose();
            if (_params.Callback != null)
            {
                _params.Callback();
            }
        }
        #endregion

        private void PlayButtonClicked()
        {
            bool isApplicationWasNotExecuted = false;
            string uri = _customSchemeUrl;
            // The activity's PackageManager is asked for a launch intent for the package, which
            // works only through Android Java interop.
            var unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            var currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
            var packageManager = currentActivity.Call<AndroidJavaObject>("getPackageManager");
            AndroidJavaObject launchIntent = null;
            try
            {
                launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", uri);
            }
            catch (Exception e)
            {
                // A failed lookup is handled the same way as a missing app.
                isApplicationWasNotExecuted = true;
            }
            
            // With no launch intent the app is treated as not installed, and the web Url opens
            // instead.
            if (isApplicationWasNotExecuted || launchIntent == null)
            {
                Application.OpenURL(_url);
            }
            else
            {
                currentActivity.Call("startActivity", launchIntent);    
            }
            // The Java object references are released explicitly, and launchIntent may be null
            // here.
            unity.Dispose();
            currentActivity.Dispose();
            packageManager.Dispose();
            launchIntent?.Dispose();
            _crossPromoController.CrossPromoWindowClosed(true);
            CloseCrossPromoWindow();
            
            _analyticsController.SendCrossPromoOpenAppEvent(_projectName, CrossPromoType.CrossPromo, 0);
        }
        
        private void CloseButtonClicked()
        {
            CloseCrossPromoWindow();
            _crossPromoController.CrossPromoWindowClosed(false);
        }

        private void CloseCrossPromoWindow()
        {
            // immediately is true only when the params carry no callback.
            bool immediately = _params.Callback == null;
            _windowsController.CloseWindow(WindowType.CrossPromo, immediately);
        }
    }
}
