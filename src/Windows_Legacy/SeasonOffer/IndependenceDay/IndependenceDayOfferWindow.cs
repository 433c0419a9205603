/*
 * Shows the full-price Independence Day offer. Initialize fills the price label and shows the
 * content. Buying hides the content behind a spinner, records purchase id 0 with the Digger
 * progress controller and starts the purchase through the base class. Either purchase result
 * brings the content back, and the window stays open. The play button loads the Digger scene.
 */
using Analytics_Legacy.Main;
using Languages;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.SeasonOffer.IndependenceDay
{
    public class IndependenceDayOfferWindow : BaseSeasonOfferWindow
    {
        [Inject] Payment.Signals.ItemPurchaseSuccededSignal _itemPurhaseSuccededSignal;
        [Inject] Payment.Signals.ItemPurchaseFailedSignal _itemPurchaseFailedSignal;

        [SerializeField] TextMeshController _price;
        [SerializeField] GameObject _content;
        [SerializeField] GameObject _spinner;

        [Inject] Digger.DiggerProgressController _diggerProgressController;

        public override void Initialize(BaseWindowParams @params)
        {
            // Signals are subscribed before base.Initialize and removed in OnClose before
            // base.OnClose.
            _itemPurhaseSuccededSignal += OnPurchaseSuccededEvent;
            _itemPurchaseFailedSignal += OnPurchaseFailed;

            base.Initialize(@params);
            InitializePackage();

            ShowContent(true);
            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            _itemPurhaseSuccededSignal -= OnPurchaseSuccededEvent;
            _itemPurchaseFailedSignal -= OnPurchaseFailed;

            base.OnClose();
        }

        protected override void BuyPackage(ShopItemType shopType)
        {
            // This full-price offer saves id 0, while the discount window saves the id of the
            // reward that matches the player's score.
            _diggerProgressController.SavePurchaseId(0);
            base.BuyPackage(shopType);
        }

        private void OnPurchaseSuccededEvent(PurchaseData purchaseData)
        {
            ShowContent(true);
        }

        private void OnPurchaseFailed()
        {
            ShowContent(true);
        }

        private void InitializePackage()
        {
            _price.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.IndependenceDayOffer));
        }

        private void OnBuyButtonClick()
        {
            ShowContent(false);
            BuyPackage(ShopItemType.IndependenceDayOffer);
        }

        private void OnPlayButtonClick()
        {
            Scenes_Legacy.ScenesManager_Legacy.LoadScene(Scenes.SceneId.Digger);
        }

        private void ShowContent(bool value)
        {
            _content.SetActive(value);
            _spinner.SetActive(!value);
        }
    }
}
