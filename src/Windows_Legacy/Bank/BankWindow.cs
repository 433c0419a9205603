/*
 * Shows the coin store: each serialized offer gets its price and coin reward from the payment
 * controller, plus a click handler that starts a purchase. Initialize subscribes to the payment
 * controller's purchase-finished event first, and OnClose unsubscribes, so the window reacts to
 * purchase results only while it is open. A click hides the offers behind the spinner until the
 * result arrives. A successful result closes the window. Closing runs the caller's callback and
 * then publishes a closed event with the transaction reason and whether a purchase was started.
 */
using System;
using System.Collections.Generic;
using Analytics_Legacy.Core;
using Analytics_Legacy.Main;
using UnityEngine;
using UnityEngine.Purchasing;
using Zenject;

namespace Windows_Legacy.Bank
{
    public class BankWindow : BaseWindow
    {
        public GameObject Spinner;
        public GameObject Content;
        public List<BankOfferPackage> offers = new List<BankOfferPackage>();

        [Inject] private Payment.IPaymentController _paymentController;
        [Inject] private IMainAnalyticsController _mainAnalyticsController;

        /// <summary>
        /// Set in Initialize by an as-cast; every later member reads its context or callback from
        /// it.
        /// </summary>
        private BankWindowParams _params;
        /// <summary>
        /// Becomes true as soon as a purchase is started, before its result is known, and nothing
        /// here resets it; the closed event reports this flag.
        /// </summary>
        private bool _isPurchased;

        public override void Initialize(BaseWindowParams @params)
        {
            _paymentController.OnPurchaseFinished += OnPurchaseFinished;

            base.Initialize(@params);
            _params = @params as BankWindowParams;

            foreach (var offer in offers)
            {
                offer.PurchaseButtonClickAction = PurchaseButtonClick;
            }

            UpdateWindow();

            // Picks the analytics event by reason: Default sends the click event, and any other
            // reason sends the need event with the whole context.
            if(_params.ContextLegacy.TransactionReason == Payment.TransactionReason.Default)
            {
                _mainAnalyticsController.SendViewCoinStoreClickEvent();
            }
            else
            {
                _mainAnalyticsController.SendViewCoinStoreNeedEvent(_params.ContextLegacy);
            }
            
            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            _paymentController.OnPurchaseFinished -= OnPurchaseFinished;
            
            if (_params.Callback != null)
            {
                _params.Callback.Invoke();
            }

            base.OnClose();
            
            // Published last, after the caller's callback and the base close have run.
            EventPublisher.Publish(new Events.UserClosedBankWindow(_isPurchased, _params.ContextLegacy.TransactionReason));
        }

        private void OnPurchaseFinished(bool isSuccess)
        {
            // Offers come back on either outcome, so after a failed purchase the player can pick
            // again.
            ShowContent(true);
            
            if (isSuccess)
            {
                WindowsManager.CloseWindow(WindowType.Bank, true, false);
            }
        }

        private void UpdateWindow()
        {
            foreach (var offer in offers)
            {
                offer.Price.SetText(_paymentController.GetFormattedPriceForPackage(offer.PurchaseType));
                // Reads the Coins entry of the reward map directly, so each offer's purchase type
                // must have a coin reward.
                offer.Coins.SetText(_paymentController.GetRewardsForShopItemType(offer.PurchaseType)[Rewards_Legacy.RewardType.Coins].ToString());
            }
        }

        private void PurchaseButtonClick(ShopItemType purchaseType)
        {
            // Reachability is checked before any state changes, so with no network the flag,
            // analytics and spinner stay untouched.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                WindowsManager.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            _isPurchased = true;
            SendClickBuyAnalyticsEvent(purchaseType);
            // Swaps the offers for the spinner so no second purchase can be clicked until
            // OnPurchaseFinished restores them.
            ShowContent(false);
            _paymentController.PurchaseItem(purchaseType);
        }
        
        private void SendClickBuyAnalyticsEvent(ShopItemType shopType)
        {
            _mainAnalyticsController.SendClickBuyEvent(shopType, _params.ContextLegacy);
        }

        private void ShowContent(bool value)
        {
            Content.SetActive(value);
            Spinner.SetActive(!value);
        }
    }

    public class BankWindowParams : BaseWindowParams
    {
        public Models.Roots.Players.Payments.TransactionContext_Legacy ContextLegacy;
        public Action Callback;

        public BankWindowParams(Models.Roots.Players.Payments.TransactionContext_Legacy contextLegacy, Action callback = null)
        {
            ContextLegacy = contextLegacy;
            Callback = callback;
        }
    }
}
