/*
 * Shows one shop product, chosen in the inspector: its localized price and the coin count from its
 * coins reward. Initialize fills the text at once and again whenever the store-initialized signal
 * fires. A buy click only fires the panel-click signal with the product; the coins shop window
 * handling that signal does the buying.
 */
using Purchasing;
using Purchasing.Products;
using Purchasing.Signals;
using Rewards;
using TMPro;
using UnityEngine;
using Utils;
using Windows.CoinsShop.Signals;
using Zenject;

namespace Windows.CoinsShop
{
    public class ProductPanel : MonoBeh
    {
        #region InjectFields

        [Inject] private readonly IPurchaser _purchaser = default;
        [Inject] private readonly ProductPanelButtonHasBeenClicked _productPanelButtonHasBeenClicked = default;
        [Inject] private StoreHasBeenInitialized _storeHasBeenInitialized;

        #endregion

        #region UnityFields

        [SerializeField] private ProductId _productId = default;
        [SerializeField] private TextMeshPro _coinsTextMesh = default;
        [SerializeField] private TextMeshPro _priceTextMesh = default;
        [SerializeField] private tk2dUIItem _buyButtonUiItem = default;

        #endregion

        protected override void Initialize()
        {
            base.Initialize();
            _storeHasBeenInitialized += OnStoreHasBeenInitialized;
            _buyButtonUiItem.OnClick += OnClick;
            UpdatePanel();
        }

        protected override void Dispose()
        {
            base.Dispose();
            // Unsubscribing keeps a disposed panel from rewriting its text on a later store
            // initialization.
            _storeHasBeenInitialized -= OnStoreHasBeenInitialized;
            _buyButtonUiItem.OnClick -= OnClick;
        }

        private void UpdatePanel()
        {
            _priceTextMesh.text = _purchaser.GetLocalizedPriceString(_productId);
            // The product must have a coins reward that is a CountableReward, or the explicit cast
            // throws.
            _coinsTextMesh.text = ((CountableReward) _purchaser.GetRewards(_productId)[RewardId.Coins]).Count.ToString();
        }
        
        private void OnClick()
        {
            _productPanelButtonHasBeenClicked.Fire(_productId);
        }

        private void OnStoreHasBeenInitialized()
        {
            UpdatePanel();
        }
    }
}
