/*
 * Fills a help message with a device identifier and the app version, and builds a support email
 * with the same details. The Android ID is used on Android and in the editor, and the system
 * device identifier elsewhere.
 */
using UnityEngine;
using Zenject;

namespace Windows
{
	public class HelpGroup : MonoBehaviour
	{
		[Inject]
		private readonly DeviceIdBridge _idBridge;
		[Inject]
		private readonly IAnalyticsController _analyticsController;
		[Inject]
		private readonly IWindowsController _windowsController;

		[SerializeField]
		private TextMeshController _message;

		private bool _isInjected;

		private void Start()
		{
			_isInjected = true;
			OnEnable();
		}
		
		private void OnEnable()
		{
			if (!_isInjected) return;
			
			string id = (Application.platform != RuntimePlatform.Android && !Application.isEditor)
				? SystemInfo.deviceUniqueIdentifier
				: _idBridge.GetAndroidID();
			
			string message = string.Format(LanguageController.GetText(LangElement.SettingsWindowMessageAndroid),
				id, _analyticsController.BundleVersion);
			
			_message.SetText(message);
		}
		
		private void ReportButtonClick()
		{
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet, null);
				return;
			}
			
			bool isAndroid = Application.platform == RuntimePlatform.Android || Application.isEditor;
			
			string email = !isAndroid ? "apple.support@studio.example" : "android.support@studio.example";

			if (string.IsNullOrEmpty(email))
			{
				Debug.LogError("support email on exitst for this platform!");
				return;
			}

			string subject = "Treasure Hunters";
			// Sends the same id that the displayed message shows.
			string body = string.Format("Id: {0}\nVersion: {1}\nDevice: {2}\n", !isAndroid ? SystemInfo.deviceUniqueIdentifier : _idBridge.GetAndroidID(), _analyticsController.BundleVersion, SystemInfo.deviceModel);

			// The prompt appended to the body is in Russian only when the current language is RU,
			// and in English otherwise.
			body += LanguageController.GetCurrentLanguage() != LangType.RU ? "\nDescribe your problem: " : "\nОпишите вашу проблему: ";

			SendEmail(email, subject, body);
		}
	
		private void SendEmail(string email, string subject, string body)
		{
			subject = MyEscapeURL(subject);
			body = MyEscapeURL(body);
			// Subject and body are escaped before going into the mailto link, so line breaks and
			// spaces survive as percent codes.
			Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
		}
		
		private string MyEscapeURL(string url)
		{
			// EscapeURL encodes spaces as '+', which mail clients would show literally in a mailto
			// link, so they are swapped for %20; a literal '+' is already encoded as %2B and is
			// left alone.
			return WWW.EscapeURL(url).Replace("+", "%20");
		}
	}
}
