/*
 * Lists coin packages for purchase. Initialize wires each offer's click to PurchaseButtonClick and
 * fills prices and coin amounts from the payment controller, refilling them whenever an inventory
 * query succeeds. A click with internet closes the window and starts the purchase. Closing without
 * a purchase records, for moves or bonus reasons, that the user cancelled, and then the caller's
 * callback runs.
 */
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Windows
{
    public class BankWindow : BaseWindow
    {
        #region Zenject fields
        [Inject]
        private IPaymentController _paymentController;
        [Inject]
        private IShopController _shopController;
        [Inject]
        private IAnalyticsController _analyticsController;
        [Inject]
        private ISeasonOffersController _seasonOffersController;
        #endregion

        private BankWindowParams _params;
        /// <summary>
        /// Set by a purchase click; OnClose then skips recording a cancellation.
        /// </summary>
        private bool _isPurchased;

        #region Unity Inspector fields

        public List<BankOfferPackage> offers = new List<BankOfferPackage>();
        #endregion

        #region Init / De-init

        public override void Initialize(BaseWindowParams @params)
        {
            // Subscribed before the first fill so prices that arrive later still reach the labels;
            // removed in OnClose.
            _paymentController.OnQueryInventorySucceded += UpdateWindow;
            base.Initialize(@params);
            _params = @params as BankWindowParams;

            foreach (var offer in offers)
            {
                offer.PurchaseButtonClickAction = PurchaseButtonClick;
            }

            UpdateWindow();

            // NotDefined marks an opening without a specific need and is logged as a plain store
            // view; any other reason is logged with the item the store was opened for.
            if (_params.CallReason == TransactionCallReason.NotDefined)
                _analyticsController.SendViewCoinStoreClickEvent();
            else
                _analyticsController.SendViewCoinStoreNeedEvent(_params.CallReason, _params.TransactionItem);
        }

        public override void OnClose()
        {
            _paymentController.OnQueryInventorySucceded -= UpdateWindow;

            // The moves and bonus flags on the after-level conditions are set only when the user
            // left without buying; other reasons record nothing.
            if (!_isPurchased)
            {
                switch(_params.CallReason)
                {
                    case TransactionCallReason.Moves:
                        _seasonOffersController.GetAfterLevelShowConditions().IsUserCancelledBankWindowForMoves = true;
                        break;
                    case TransactionCallReason.Bonus:
                        _seasonOffersController.GetAfterLevelShowConditions().IsUserCancelledBankWindowForBonuses = true;
                        break;
                }
            }

            // Runs whether or not a purchase was made.
            if (_params.Callback != null)
            {
                _params.Callback();
            }

            base.OnClose();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Each coin label shows the Coins entry of its package's reward.
        /// </summary>
        private void UpdateWindow()
        {
            foreach (var offer in offers)
            {
                var price = _paymentController.GetPriceForPackage(offer.PurchaseType);
                offer.Price.SetText(price);
                offer.Coins.SetText(_paymentController.GetRewardForPurchase(offer.PurchaseType)[RewardType.Coins].ToString());
            }
        }

        private void PurchaseButtonClick(ShopType purchaseType)
        {
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            // Set before the window is closed so that OnClose, when it runs, treats this as a
            // purchase; the purchase itself starts only after the close call.
            _isPurchased = true;
            SendClickBuyAnalyticsEvent(purchaseType);
            _windowsController.CloseWindow(WindowType.Bank, false);
            _paymentController.PurchaseItem(purchaseType);        
        }

        #endregion

        #region Analytics
        private void SendClickBuyAnalyticsEvent(ShopType shopType)
        {
            _analyticsController.SendClickBuyEvent(_params.TransactionItem, _params.CallReason, shopType);
        }
        #endregion

    }
}
