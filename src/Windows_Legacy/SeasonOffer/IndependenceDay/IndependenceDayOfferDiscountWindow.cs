/*
 * Shows the Independence Day offer at a discount tied to the player's best Digger score.
 * Initialize looks up the reward info for MaxScore and fills the price, score messages, discount
 * percent, coin reward and icon. Buying hides the content behind a spinner, saves the reward id
 * with the progress controller and starts the purchase. A failed purchase brings the content back.
 * A successful one leaves for the Map scene, which is also what closing does. Replay reloads the
 * Digger scene.
 */
using Analytics_Legacy.Main;
using Languages;
using UnityEngine;
using Zenject;
using Scenes_Legacy;
using Map_Legacy;
using Digger;

namespace Windows_Legacy.SeasonOffer.IndependenceDay
{
    public class IndependenceDayOfferDiscountWindow : BaseWindow
    {
        [Inject] Payment.Signals.ItemPurchaseSuccededSignal _itemPurhaseSuccededSignal;
        [Inject] Payment.Signals.ItemPurchaseFailedSignal _itemPurchaseFailedSignal;
        [Inject] Payment.IPaymentController _paymentController;
        [Inject] DiggerProgressController _diggerProgressController;

        [SerializeField] TextMeshController _price;
        [SerializeField] GameObject _content;
        [SerializeField] GameObject _spinner;

        [SerializeField] TextMeshController _excellentMessage;
        [SerializeField] TextMeshController _scoreMessage;
        [SerializeField] TextMeshController _discountMessage;
        [SerializeField] TextMeshController _rewardMessage;

        [SerializeField] tk2dSprite _iconSprite;

        DiggerRewardInfo _rewardInfo;

        public override void Initialize(BaseWindowParams @params)
        {
            // Both purchase signals are subscribed before base.Initialize runs and are removed in
            // OnClose before base.OnClose.
            _itemPurhaseSuccededSignal += OnPurchaseSuccededEvent;
            _itemPurchaseFailedSignal += OnPurchaseFailed;

            base.Initialize(@params);

            _price.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.IndependenceDayOffer));
            
            _excellentMessage.SetText(string.Format(Localization.GetText(LocalizationStringId.IndependenceDayOfferDiscountWindowExcellentMessage), _diggerProgressController.MaxScore));
            _scoreMessage.SetText(_diggerProgressController.MaxScore.ToString());

            // The reward info is kept in a field because BuyPackage later saves its Id, so
            // Initialize must run before any buy click.
            _rewardInfo = Constants.GetRewardInfoForScore(_diggerProgressController.MaxScore);

            // A discount of 25 is shown as "= 25%".
            _discountMessage.SetText(string.Format("= {0}%", _rewardInfo.Discount.ToString()));
            _rewardMessage.SetText(_rewardInfo.Coins.ToString());
            // The sprite name is built from the reward id, so id 3 gives RewardIcon3 and the
            // sprite collection needs one sprite per id.
            _iconSprite.SetSprite("RewardIcon" + _rewardInfo.Id);

            ShowContent(true);
            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            _itemPurhaseSuccededSignal -= OnPurchaseSuccededEvent;
            _itemPurchaseFailedSignal -= OnPurchaseFailed;

            base.OnClose();
        }

        protected override void CloseButtonClick()
        {
            // Closing does not go through WindowsManager here; it loads the Map scene with entry
            // mode None and the Digger scene as the second MapParams argument.
            ScenesManager_Legacy.LoadScene(Scenes.SceneId.Map, new MapParams(MapEntryMode.None, Scenes.SceneId.Digger));
        }
        private void OnPurchaseSuccededEvent(PurchaseData purchaseData)
        {
            ShowContent(true);
            CloseButtonClick();
        }

        private void OnPurchaseFailed()
        {
            ShowContent(true);
        }

        private void OnBuyButtonClick()
        {
            ShowContent(false);
            BuyPackage(ShopItemType.IndependenceDayOffer);
        }

        private void OnReplayButtonClick()
        {
            ScenesManager_Legacy.LoadScene(Scenes.SceneId.Digger);            
        }

        /// <summary>
        /// Content and spinner are kept opposite: true shows the content and hides the spinner,
        /// false does the reverse.
        /// </summary>
        private void ShowContent(bool value)
        {
            _content.SetActive(value);
            _spinner.SetActive(!value);
        }

        private void BuyPackage(ShopItemType shopType)
        {
            _diggerProgressController.SavePurchaseId(_rewardInfo.Id);
            _paymentController.PurchaseItem(shopType);
        }
    }
}
