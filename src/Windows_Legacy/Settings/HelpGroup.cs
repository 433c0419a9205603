/*
 * Drives the help section. Initialize shows the platform's button group, subscribes to payment
 * events and shows the content; Dispose removes those subscriptions, so the two calls must
 * alternate or handlers get added twice. A restore request swaps the content for a spinner until
 * the payment controller reports back, and the handlers decide when the PurchasesRestored window
 * appears.
 */
using Analytics_Legacy.Main;
using Payment;
using UnityEngine;
using Windows_Legacy;
using Zenject;


namespace Windows_Legacy.Settings
{
    public class HelpGroup : MonoBehaviour
    {
        #region Fields

        [Inject]
        private readonly IMainAnalyticsController _mainAnalyticsController;

        [Inject]
        private readonly IInstantiator _instantiator;

        [Inject]
        private readonly IPaymentController _paymentController;

        [SerializeField]
        private TextMeshController _message;

        [SerializeField]
        private GameObject _androidGroup;

        [SerializeField]
        private GameObject _iOSGroup;

        [SerializeField]
        private GameObject _spinner;

        [SerializeField]
        private GameObject _content;

        private const string PRIVACY_POLICY_URL = "http://privacy.example/privacypolicy/en.html";

        #endregion

        #region Publics

        public void Initialize()
        {
            var emailMessage = string.Format("{0}-{1}", ApplicationInfo.BundleVersion, ApplicationInfo.BundleVersionCode);

            if (_androidGroup != null)
            {
                // The Android group is also shown in the Windows editor, where restore is
                // simulated.
                _androidGroup.SetActive(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.WindowsEditor);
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

        #endregion

        #region Privates

        private void ReportButtonClick()
        {

        }

        /// <summary>
        /// In the editor, the payment controller is skipped and success is reported at once. On
        /// devices, the spinner stays up until a payment handler below calls ShowContent(true).
        /// </summary>
        private void RestoreButtonClick()
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }

            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                WindowsManager.OpenWindow(WindowType.PurchasesRestored);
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

        /// <summary>
        /// Content and spinner are always opposites, and either may be left unassigned.
        /// </summary>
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
        /// When nothing was sent for checking, there is no purchase to wait for, so the spinner
        /// ends here with the restored window; otherwise OnPurchaseFinished ends it.
        /// </summary>
        private void OnQueryInventoryFinished(bool result, bool atLeastOneHasBeenSentForCheck)
        {
            if (!atLeastOneHasBeenSentForCheck)
            {
                ShowContent(true);
                WindowsManager.OpenWindow(WindowType.PurchasesRestored);
            }
        }

        /// <summary>
        /// Hides the spinner on any outcome but shows the restored window only on success.
        /// </summary>
        private void OnPurchaseFinished(bool isSuccess)
        {
            ShowContent(true);

            if (isSuccess)
            {
                WindowsManager.OpenWindow(WindowType.PurchasesRestored);
            }
        }

        #endregion
    }
}
