/*
 * Runs the help part of settings: it shows the device ID and app version and offers the support
 * email, purchase restore and the privacy policy page. Initialize adds two payment event handlers
 * and Dispose removes them. A restore hides the content behind a spinner until one of those
 * handlers brings it back.
 */
using UnityEngine;
using Zenject;

namespace Windows.Settings
{
    public class HelpGroup : MonoBehaviour
    {
        private const string PRIVACY_POLICY_URL = "http://company.example/privacypolicy/en.html";

        [Inject] private readonly DeviceIdBridge _idBridge;
        [Inject] private readonly Analytics.Main.IMainAnalyticsController _mainAnalyticsController;
        [Inject] private readonly IWindowsController _windowsController;
        [Inject] private readonly IInstantiator _instantiator;
        [Inject] private readonly Payment.IPaymentController _paymentController;
        
        #region Inspector variables
        [SerializeField] private TextMeshController _message;
        [SerializeField] private GameObject _androidGroup;
        [SerializeField] private GameObject _iOSGroup;
        [SerializeField] private GameObject _spinner;
        [SerializeField] private GameObject _content;
        #endregion

        public void Initialize()
        {
            // Unlike MailMessage, the editor also reads the ID from the bridge here.
            string deviceId = Application.platform == RuntimePlatform.Android || Application.isEditor ? _idBridge.GetAndroidID() : SystemInfo.deviceUniqueIdentifier;
            string bundleVersion = string.Format("{0}-{1}", ApplicationInfo.BundleVersion, ApplicationInfo.BundleVersionCode);
            // The localized text is a format string that takes the device ID as {0} and the
            // "version-code" string as {1}.
            string message = string.Format(global::Language.LanguageController.GetText(LangElement.SettingsWindowMessageAndroid), deviceId, bundleVersion);

            _message.SetText(message);

            // The null checks let a prefab leave out either group; the Android group also shows in
            // the Windows editor.
            if (_androidGroup != null)
                _androidGroup.SetActive(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor);

            if(_iOSGroup != null)
                _iOSGroup.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);

            _paymentController.OnQueryInventoryFinished += OnQueryInventoryFinished;
            _paymentController.OnPurchaseFinished += OnPurchaseFinished;

            ShowContent(true);
        }

        public void Dispose()
        {
            _paymentController.OnQueryInventoryFinished -= OnQueryInventoryFinished;
            _paymentController.OnPurchaseFinished -= OnPurchaseFinished;
        }

        private void ReportButtonClick()
        {
            // A new MailMessage for each click, built by the instantiator so its constructor
            // receives the bridge and windows controller.
            var mailManager = _instantiator.Instantiate<MailMessage>();
            mailManager.CreateAndSend();
        }

        private void RestoreButtonClick()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet, null);
                return;
            }

            // In the Windows editor no restore runs; the restored window opens at once.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                _windowsController.OpenWindow(WindowType.PurchasesRestored, null);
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
                _content.SetActive(value);

            if (_spinner != null)
                _spinner.SetActive(!value);
        }

        private void OnQueryInventoryFinished(bool result, bool atLeastOneHasBeenSentForCheck)
        {
            // When nothing was sent for checking, the content returns here along with the restored
            // window; otherwise the spinner stays up for OnPurchaseFinished.
            if (atLeastOneHasBeenSentForCheck == false)
            {
                ShowContent(true);
                _windowsController.OpenWindow(WindowType.PurchasesRestored, null);
            }
        }

        private void OnPurchaseFinished(bool isSuccess)
        {
            // The content always returns, but the restored window opens only on success.
            ShowContent(true);
            if (isSuccess)
                _windowsController.OpenWindow(WindowType.PurchasesRestored, null);
        }
    }
}
