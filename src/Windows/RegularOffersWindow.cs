/*
 * Popup that shows one regular offer. Initialize shows only the OfferGroup whose OfferType matches
 * the params. It gives every group the buy handler and initializes only that one. A buy click
 * turns the shop type and call reason into a transaction reason, sends a click-buy event, clears
 * the close callback, starts the purchase and closes the window.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Payment;

namespace Windows {
    public class RegularOffersWindow : BaseWindow
    {
        [Inject] private IPaymentController _paymentController;
        [Inject] private IAnalyticsController _analyticsController;

        private RegularOffersWindowParams _params;

        [SerializeField] private List<OfferGroup> _offers = new List<OfferGroup>();

        public override void Initialize(BaseWindowParams @params) {
            base.Initialize(@params);
            _params = @params as RegularOffersWindowParams;
            foreach (OfferGroup offer in _offers) {
                bool isActive = offer.OfferType == _params.OfferType;
                // The handler is set on hidden groups too, although only the active group is
                // initialized.
                offer.Callback = BuyButtonClicked;
                offer.gameObject.SetActive(isActive);
                if (isActive) {
                    offer.Initialize(_params.CallReason);
                }
            }
        }

        public override void OnClose() {
            base.OnClose();
            if (_params.Callback != null) {
                _params.Callback();
            }
        }

        private void BuyButtonClicked(ShopType shopType) {
            // The default also covers call reasons the switch does not list.
            TransactionCallReason callReason = TransactionCallReason.OfferPopupAtStartApp;
            // Ace in the Hole purchases are always logged as Paywall, whatever opened the popup.
            if (shopType == ShopType.OfferAceInTheHole) {
                callReason = TransactionCallReason.Paywall;
            }
            else {
                // For example, a popup opened after a level and then bought is logged as
                // OfferPopupAfterLevel.
                switch (_params.CallReason) {
                    case PopupWindowCallReason.AppStart:
                    case PopupWindowCallReason.Unpause:
                        callReason = TransactionCallReason.OfferPopupAtStartApp;
                        break;
                    case PopupWindowCallReason.AfterLevel:
                        callReason = TransactionCallReason.OfferPopupAfterLevel;
                        break;
                    case PopupWindowCallReason.LevelClick:
                        callReason = TransactionCallReason.OfferPopupAtLevelClick;
                        break;
                    case PopupWindowCallReason.ButtonClick:
                        callReason = TransactionCallReason.OfferOfferMapButtonClick;
                        break;
                    // Any other reason is only logged here and keeps OfferPopupAtStartApp.
                    default:
                        Debug.Log("No implementation for " + _params.CallReason);
                        break;
                }
            }
            _analyticsController.SendClickBuyEvent(TransactionItem.None, callReason, shopType);
            // Cleared before the close below, so OnClose does not run the caller's callback after
            // a purchase has started.
            _params.Callback = null;
            _paymentController.PurchaseItem(shopType);
            _windowsController.CloseWindow(WindowType, changeTimeScale: true);
        }
    }
}
