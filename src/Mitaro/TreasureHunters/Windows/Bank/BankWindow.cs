/*
 * Shows the coin bank, fills each offer's price and coin count from the payment controller, and
 * starts purchases. Initialize subscribes to OnPurchaseFinished, points every offer's click at
 * PurchaseButtonClick and sends a store-view analytics event chosen by the transaction reason. A
 * click hides the offers behind a spinner until the payment controller reports back. Success
 * closes the window, and failure shows the offers again. On close the caller's callback runs, and
 * a UserClosedBankWindow event reports whether a purchase was started.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Windows.Bank.Events;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.Bank
{
    public class BankWindow : BaseWindow
    {
        public GameObject Spinner;
        public GameObject Content;

        [Inject]
        private IPaymentController _paymentController;

        [Inject]
        private IMainAnalyticsController _mainAnalyticsController;

        private BankWindowParams _params;
        
        public List<BankOfferPackage> offers = new List<BankOfferPackage>();

        /// <summary>
        /// Set as soon as a purchase is started, before its result is known, and published in the
        /// close event.
        /// </summary>
        private bool _isPurchased;

        public override void Initialize(BaseWindowParams @params)
        {
            _paymentController.OnPurchaseFinished += OnPurchaseFinished;
            
            base.Initialize(@params);
            _params = @params as BankWindowParams;

            foreach (var bankOfferPackage in offers)
            {
                bankOfferPackage.PurchaseButtonClickAction = PurchaseButtonClick;
            }
            
            UpdateWindow();
            
            // Opening from the store counts as a plain store view; any other reason sends the need
            // event with the whole context.
            if (_params.Context.TransactionReason == TransactionReason.Store)
            {
                _mainAnalyticsController.SendViewCoinStoreClickEvent();
            }
            else
            {
                _mainAnalyticsController.SendViewCoinStoreNeedEvent(_params.Context);  
            }
            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            _paymentController.OnPurchaseFinished -= OnPurchaseFinished;
            
            // The callback runs before the base close and before the close event is published.
            if (_params.Callback != null)
            {
                _params.Callback();
            }
            
            base.OnClose();
            
            EventPublisher.Publish(new UserClosedBankWindow(_isPurchased, _params.Context.TransactionReason));
        }

        private void OnPurchaseFinished(bool isSuccess)
        {
            ShowContent(true);
            
            if (isSuccess)
            {
                _windowsController.CloseWindow(WindowType.Bank);
            }
        }

        private void UpdateWindow()
        {
            foreach (var bankOfferPackage in offers)
            {
                bankOfferPackage.Price.SetText(_paymentController.GetFormattedPriceForPackage(bankOfferPackage.PurchaseType));
                // The coin label shows the Coins entry of the package's reward dictionary.
                bankOfferPackage.Coins.SetText(_paymentController.GetRewardsForShopItemType(bankOfferPackage.PurchaseType)[RewardType.Coins].ToString());
            }
        }

        private void PurchaseButtonClick(ShopItemType purchaseType)
        {
            // Without network the purchase is not started and the flag stays unchanged.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                _windowsController.OpenWindow(WindowType.NoInternet);
                return;
            }
            
            _isPurchased = true;
            
            SendClickBuyAnalyticsEvent(purchaseType);
            
            ShowContent(false);
            _paymentController.PurchaseItem(purchaseType);
        }

        private void SendClickBuyAnalyticsEvent(ShopItemType shopType)
        {
            _mainAnalyticsController.SendClickBuyEvent(shopType, _params.Context);
        }

        private void ShowContent(bool value)
        {
            Content.SetActive(value);
            Spinner.SetActive(!value);
        }
    }
}
