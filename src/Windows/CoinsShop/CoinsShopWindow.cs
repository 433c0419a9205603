/*
 * Runs the coins shop. Setup sends a store-view event with the transaction context the shop was
 * opened with and subscribes to product-panel clicks and completed purchases. A panel click buys
 * that product through the purchaser, tagging the context with the product, or opens the
 * no-internet window when offline. Any completed purchase sets a flag. The close button closes the
 * window and then fires the closed signal carrying that flag, so listeners learn whether something
 * was bought.
 */
using Analytics;
using Analytics.Main.Events.Transactions;
using Internets;
using Models.Roots.Players.Payments;
using Purchasing;
using Purchasing.Products;
using Purchasing.Signals;
using Windows.CoinsShop.Signals;
using Zenject;

namespace Windows.CoinsShop
{
    public class CoinsShopWindow : ParameterizedWindow<CoinsShopWindowParams>
    {
        #region InjectFields

        [Inject] private readonly IPurchaser _purchaser = default;
        [Inject] private readonly IAnalyticsSender _analyticsSender = default;
        [Inject] private readonly CoinsShopWindowHasBeenClosed _coinsShopWindowHasBeenClosed = default;

        #endregion

        #region OtherFields

        [Inject] private ProductPanelButtonHasBeenClicked _productPanelButtonHasBeenClicked = default;
        [Inject] private PurchaseHasBeenCompleted _purchaseHasBeenCompleted = default;

        #endregion

        #region PrivateFields

        /// <summary>
        /// Set to true by any completed-purchase signal received while subscribed; this class never
        /// sets it back to false.
        /// </summary>
        private bool _didUserBuySomething;

        #endregion

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _productPanelButtonHasBeenClicked += OnProductPanelButtonHasBeenClicked;
            _purchaseHasBeenCompleted += OnPurchaseHasBeenCompleted;
            _analyticsSender.SendEventAsync(() => new ViewCoinStoreEvent(_params.TransactionContext));
        }

        public override void Teardown()
        {
            base.Teardown();
            _productPanelButtonHasBeenClicked -= OnProductPanelButtonHasBeenClicked;
            _purchaseHasBeenCompleted -= OnPurchaseHasBeenCompleted;
        }

        protected override void OnCloseButtonClick()
        {
            // The closed signal fires only after the close finishes, and only from the close
            // button.
            CloseThisWindow().Then(() => { _coinsShopWindowHasBeenClosed.Fire(_didUserBuySomething); });
        }

        private void OnProductPanelButtonHasBeenClicked(ProductId productId)
        {
            if (Internet.IsConnected())
            {
                _purchaser.BuyProduct(productId, _params.TransactionContext.SetProduct(productId));
            }
            else
            {
                WindowsManager.OpenWindow(WindowId.NoInternet);
            }
        }

        private void OnPurchaseHasBeenCompleted(ProductId productId)
        {
            _didUserBuySomething = true;
        }
    }
}
