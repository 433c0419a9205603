/*
 * Purchase-failed window that reports a failed-transaction screen view on Initialize and a click
 * event from its send button, both with the purchase data from its params.
 */
namespace Windows_Legacy.PurchaseFailed {
    using Analytics_Legacy.Main;

    using UnityEngine;

    using Zenject;

    public class PurchaseFailedWindow : BaseWindow {
        [Inject] private readonly IInstantiator _instantiator;
        [Inject] private readonly IMainAnalyticsController _mainAnalyticsController;

        private PurchaseFailedWindowParams _params;

        public override void Initialize(BaseWindowParams @params) {
            // Cast before base.Initialize; the params must be PurchaseFailedWindowParams for
            // PurchaseData to be read.
            this._params = @params as PurchaseFailedWindowParams;
            base.Initialize(@params);
            this._mainAnalyticsController.SendTransactionFailedScreenViewEvent(this._params.PurchaseData);
        }

        public override void OnClose() {
            base.OnClose();
        }

        /// <summary>
        /// The send button only reports a click; it does nothing else.
        /// </summary>
        private void OnSendButtonClick() {
            this._mainAnalyticsController.SendTransactionFailedClickEvent(this._params.PurchaseData);
        }
    }
}
