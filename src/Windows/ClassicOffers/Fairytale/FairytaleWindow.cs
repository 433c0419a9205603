/*
 * Shows one of three rotating fairytale offers. Setup reads the last-opened product from the offer
 * model, spawns that product's section prefab through the factory, and fills in the current and
 * old prices. It then advances the model to the next product, so the next opening shows a
 * different offer. The buy button sends the stored product to the purchaser, and a
 * completed-purchase signal closes the window. Teardown removes the two handlers that Setup adds.
 */
using Configs;
using Models.Roots.Players.Offers.Classic.Fairytale;
using Purchasing;
using Purchasing.Products;
using Purchasing.Signals;
using UnityEngine;
using Utils.Extensions;
using Windows.ClassicOffers.Fairytale.Sections;
using Zenject;

namespace Windows.ClassicOffers.Fairytale
{
    public class FairytaleWindow : ParameterizedWindow<FailrytaleWindowParams>
    {
        #region InjectFields

        [Inject] private readonly SectionsFactory _sectionsFactory = default;
        [Inject] private readonly FairytaleOfferModel _fairytaleOfferModel = default;
        [Inject] private readonly IPurchaser _purchaser = default;

        #endregion

        #region OtherFields

        [Inject] private PurchaseHasBeenCompleted _purchaseHasBeenCompleted = default;

        #endregion

        [SerializeField] private Transform _sectionsParentTransform = default;
        [SerializeField] private tk2dUIItem _buyButtonUiItem = default;
        [SerializeField] private TMPro.TextMeshPro _priceTextMesh = default;
        [SerializeField] private TMPro.TextMeshPro _oldPriceTextMesh = default;

        /// <summary>
        /// Product chosen in Setup. Buying and the shown prices both use this value, not the
        /// model's, which has already moved on by then.
        /// </summary>
        private ProductId _productId;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _buyButtonUiItem.OnClick += OnBuyButtonClick;
            _purchaseHasBeenCompleted += OnPurchaseHasBeenCompleted;
            _productId = _fairytaleOfferModel.LastOpenedProductId;

            var section = _sectionsFactory.Create(new SectionsFactoryParams(_productId));
            section.transform.UnderTransform(_sectionsParentTransform).ToLocalZero().ToOneScale();

            // The offer rotates when the window opens, not on purchase, so just viewing it moves
            // the offer on. Example: a stored Fairytale3 is shown now, and Fairytale1 is stored
            // for next time.
            _fairytaleOfferModel.LastOpenedProductId = GetNextProductId(_productId);
            _fairytaleOfferModel.SetDirty();

            _priceTextMesh.text = _purchaser.GetLocalizedPriceString(_productId);
            _oldPriceTextMesh.text = _purchaser.GetLocalizedOldPriceString(_productId);
        }

        public override void Teardown()
        {
            base.Teardown();
            _buyButtonUiItem.OnClick -= OnBuyButtonClick;
            _purchaseHasBeenCompleted -= OnPurchaseHasBeenCompleted;
        }

        private void OnBuyButtonClick()
        {
            _purchaser.BuyProduct(_productId, new Models.Roots.Players.Payments.TransactionContext(_productId));
        }

        /// <summary>
        /// Closes on any completed purchase; the id passed in is never compared with _productId.
        /// </summary>
        private void OnPurchaseHasBeenCompleted(ProductId productId)
        {
            CloseThisWindow();
        }

        /// <summary>
        /// Fixed cycle: Fairytale1 to Fairytale2 to Fairytale3 and back to Fairytale1. Any other id
        /// throws out of Setup before the prices are set.
        /// </summary>
        private static ProductId GetNextProductId(ProductId productId)
        {
            switch (productId)
            {
                case ProductId.Fairytale1:
                    return ProductId.Fairytale2;
                case ProductId.Fairytale2:
                    return ProductId.Fairytale3;
                case ProductId.Fairytale3:
                    return ProductId.Fairytale1;
                default:
                    throw new System.Exception("cant find implementation for {0}".FormatString(productId));
            }
        }
    }
}
