/*
 * Shows a cross-promotion banner and, on play, opens the promoted app. Initialize reads the
 * project slug, store URL and package name from the JSON params and re-parents the cached banner
 * sprite under the window. On Android, play asks the package manager for a launch intent and
 * starts it; any failure falls back to opening the URL. Both buttons tell the cross-promo
 * controller whether the user went through, and the callback from the params runs when the window
 * closes.
 */
namespace Windows.CrossPromo
{
	using JsonObject;
	using global::CrossPromo;
	using UnityEngine;
	using System;
	using Zenject;
    using Analytics.Main;

	public class CrossPromoWindow : BaseWindow
	{
		public tk2dSprite Image;

		private string _url;
		private string _customSchemeUrl;
		private Action<bool> _clickCallback;
		private string _projectName;
		private CrossPromoWindowParams _params;
		private bool _isAppPaused = false;
		[Inject] private CrossPromoController _crossPromoController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;

		public override void Initialize (BaseWindowParams @params)
		{
			base.Initialize (@params);
			_params = @params as CrossPromoWindowParams;
			// The three keys are read once here; later clicks use the stored strings.
			_projectName = _params.Json.ToString ("ProjectSlug");
			_url = _params.Json.ToString ("Url");
			_customSchemeUrl = _params.Json.ToString ("CustomSchemeUrl");

			// The cached sprite becomes the visible banner: it is moved under this window at the
			// origin and its renderer is turned on.
			_params.CachedSprite.transform.parent = base.transform;
			_params.CachedSprite.transform.localScale = new Vector2(90, 90);
			_params.CachedSprite.transform.localPosition = new Vector3 (0, 0, 0);

            _params.CachedSprite.GetComponent<MeshRenderer>().enabled = true;

			Image.SetSprite(_params.CachedSprite.Collection, 0);
            // Image takes the cached sprite's collection but stays hidden, so only the re-parented
            // sprite is drawn.
            Image.GetComponent<MeshRenderer>().enabled = false;
		}

		public override void OnClose ()
		{
			base.OnClose ();
			if (_params.Callback != null)
			{
				_params.Callback ();
			}
		}

		private void PlayButtonClicked ()
		{
			try
			{
				bool failed = false;
				// The custom scheme URL is passed to the package manager as a package name.
				var packageName = _customSchemeUrl;

				var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				var activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
				var packageManager = activity.Call<AndroidJavaObject>("getPackageManager");
				AndroidJavaObject launchIntent = null;
				try
				{
					launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", packageName);
				}
				catch (Exception)
				{					
					// A throwing lookup means the app can't be launched, so the store URL opens
					// instead.
					failed = true;
				}

				if (failed)
				{				
					Application.OpenURL(_url);
				}
				else
				{				
					activity.Call("startActivity", launchIntent);
				}

				unityPlayer.Dispose();
				activity.Dispose();
				packageManager.Dispose();
				launchIntent.Dispose();
			}
			catch (Exception)
			{
				// Any exception in the block above, such as a missing Java bridge, also falls back
				// to opening the URL.
				Application.OpenURL(_url);
			}	
            
            // Play reports true to the controller before closing; the close button reports false
            // after closing.
            _crossPromoController.CrossPromoWindowClosed(true);
            CloseCrossPromoWindow();
			
			_mainAnalyticsController.SendCrossPromoOpenAppEvent(_projectName, CrossPromoType.CrossPromo, 0);
		}
		
		
		private void CloseButtonClicked ()
		{			
			CloseCrossPromoWindow();
            _crossPromoController.CrossPromoWindowClosed(false);
		}

        private void CloseCrossPromoWindow()
        {
            // A soft close is used only when no callback is set.
            bool softClose = _params.Callback == null;            
            _windowsController.CloseWindow(WindowType.CrossPromo, softClose);
        }
	}
}
