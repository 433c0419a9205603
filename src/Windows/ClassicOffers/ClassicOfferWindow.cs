/*
 * Shared base for offer windows that each sell one store product. Setup shows the product's
 * localized price and subscribes to the buy button and the purchase-completed signal, and Teardown
 * removes both. Buying needs an internet connection, or else a NoInternet window opens. A
 * completed purchase of this window's product closes it, and completions for other products are
 * ignored.
 */
using UnityEngine;
using Zenject;
using Purchasing;
using Purchasing.Products;
using Purchasing.Signals;
using TMPro;

namespace Windows.ClassicOffers
{
    public abstract class ClassicOfferWindow<T> : ParameterizedWindow<T> where T : ClassicOfferWindowParams
    {
        [Inject] protected readonly IPurchaser _purchaser;
        [Inject] private PurchaseHasBeenCompleted _purchaseHasBeenCompleted;
        [SerializeField] private tk2dUIItem _buyButtonUiItem;
        [SerializeField] private TextMeshPro _priceTextMesh;

        /// <summary>
        /// Each subclass names the product it sells; the price text, purchase call and completion
        /// filter all use it.
        /// </summary>
        protected abstract ProductId ProductId { get; }

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _buyButtonUiItem.OnClick += OnBuyButtonClick;
            _purchaseHasBeenCompleted += OnPurchaseHasBeenCompleted;
            _priceTextMesh.text = _purchaser.GetLocalizedPriceString(ProductId);
        }

        public override void Teardown()
        {
            base.Teardown();
            _buyButtonUiItem.OnClick -= OnBuyButtonClick;
            _purchaseHasBeenCompleted -= OnPurchaseHasBeenCompleted;
        }

        protected virtual void OnPurchaseHasBeenCompleted(ProductId productId)
        {
            if (productId != ProductId)
            {
                return;
            }
            CloseThisWindow();
        }

        protected override void OnCloseButtonClick()
        {
            // The close button runs the caller's OnClose after the close finishes; the purchase
            // path here closes without it.
            CloseThisWindow().Then(_params.OnClose);
        }

        private void OnBuyButtonClick()
        {
            if (!Internets.Internet.IsConnected())
            {
                WindowsManager.OpenWindow(WindowId.NoInternet, null);
                return;
            }
            _purchaser.BuyProduct(ProductId, new Models.Roots.Players.Payments.TransactionContext(ProductId));
        }
    }
}
