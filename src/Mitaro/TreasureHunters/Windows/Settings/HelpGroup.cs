/*
 * Fills a settings help panel with a localized message holding the device identifier and build
 * version, shows the button group for the current platform, and handles the report,
 * restore-purchases and privacy-policy buttons. Initialize subscribes to the payment controller's
 * inventory and purchase events and Dispose removes them, so the two must be paired. A restore
 * request swaps the content for a spinner, and the payment callbacks swap it back.
 */
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Settings
{
	public class HelpGroup : MonoBehaviour
	{
		private const string PRIVACY_POLICY_URL = "http://studio.example/privacypolicy/en.html";
		
		[Inject] private readonly DeviceIdBridge _idBridge;
		[Inject] private readonly Analytics.Main.IMainAnalyticsController _mainAnalyticsController;
		[Inject] private readonly IWindowsController _windowsController;
		[Inject] private readonly IInstantiator _instantiator;
		[Inject] private readonly Payment.IPaymentController _paymentController;
		
		[SerializeField] private TextMeshController _message;
		[SerializeField] private GameObject _androidGroup;
		[SerializeField] private GameObject _iOSGroup;
		[SerializeField] private GameObject _spinner;
		[SerializeField] private GameObject _content;

		public void Initialize ()
		{
			string deviceId;
			
			// The editor takes the Android branch too, so the bridge is queried there; every other
			// platform uses Unity's device unique identifier.
			if (Application.platform == RuntimePlatform.Android || Application.isEditor)
			{
				deviceId = _idBridge.GetAndroidID();
			}
			else
			{
				deviceId = SystemInfo.deviceUniqueIdentifier;
			}
			
			// A bundle version V with code C gives "V-C"; the localized format gets the device id
			// as {0} and this string as {1}.
			string version = string.Format("{0}-{1}", ApplicationInfo.BundleVersion, ApplicationInfo.BundleVersionCode);
			string messageAndroid = string.Format(Language.LanguageController.GetText(LangElement.SettingsWindowMessageAndroid), deviceId, version);
			
			_message.SetText(messageAndroid);

			if (_androidGroup != null)
			{
				// Amazon builds share the Android group, the iOS group is shown only on iPhone
				// players, and either object may be left unassigned.
				_androidGroup.SetActive(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.Amazon);
			}

			if (_iOSGroup != null)
			{
				_iOSGroup.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
			}
			
			_paymentController.OnQueryInventoryFinished += OnQueryInventoryFinished;
	        _paymentController.OnPurchaseFinished += OnPurchaseFinished;
			
			ShowContent(true);
		}

		public void Dispose()
		{
			_paymentController.OnQueryInventoryFinished -= OnQueryInventoryFinished;
	        _paymentController.OnPurchaseFinished -= OnPurchaseFinished;
		}

		private void ReportButtonClick ()
		{
			MailMessage mail = _instantiator.Instantiate<MailMessage>();
			mail.CreateAndSend();
		}

		private void RestoreButtonClick()
		{
			// Offline, only the no-internet window opens. On Amazon the restored window opens at
			// once without calling the payment controller; elsewhere the spinner stays until a
			// payment callback below calls ShowContent(true).
			if (Application.internetReachability == NetworkReachability.NotReachable)
			{
				_windowsController.OpenWindow(WindowType.NoInternet);
				return;
			}

			if (Application.platform == RuntimePlatform.Amazon)
			{
				_windowsController.OpenWindow(WindowType.PurchasesRestored);
				return;
			}
			
			ShowContent(false);
			_paymentController.RestorePurchases();
			_mainAnalyticsController.SendTransactionRestoreClickEvent();
		}

		private void PrivacyPolicyButtonClick()
		{
			Application.OpenURL(PRIVACY_POLICY_URL);
		}

		private void ShowContent(bool value)
		{
			if (_content != null)
			{
				_content.SetActive(value);
			}
			
			if (_spinner != null)
			{
				_spinner.SetActive(!value);
			}
		}

		/// <summary>
		/// The result flag is not used: when nothing was sent for checking the restore ends here,
		/// otherwise the spinner stays until OnPurchaseFinished.
		/// </summary>
		private void OnQueryInventoryFinished(bool result, bool atLeastOneHasBeenSentForCheck)
		{
            if (!atLeastOneHasBeenSentForCheck)
	        {
	            ShowContent(true);
	            _windowsController.OpenWindow(WindowType.PurchasesRestored);
	        }
        }

	    private void OnPurchaseFinished(bool isSuccess)
	    {
	        ShowContent(true);
            if (isSuccess)
	        {
	            _windowsController.OpenWindow(WindowType.PurchasesRestored);
	        }
	    }
	}
}
