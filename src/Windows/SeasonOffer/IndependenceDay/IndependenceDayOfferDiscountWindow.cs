/*
 * Shows a discount offer whose reward is chosen by the player's best score in the Digger mode. It
 * shows that score, the discount percent, the coin amount and a matching icon. While a purchase is
 * pending, a spinner replaces the content. Leaving the window loads the map scene, and replay
 * loads Digger again. It derives from BaseWindow directly, so there is no offer callback or click
 * analytics.
 */
using Digger;
using Digger.Signals;
using Payment;
using Payment.Signals;
using Scenes;
using UnityEngine;
using Zenject;

namespace Windows.SeasonOffer.IndependenceDay {
  using Constants = Digger.Constants;
  public class IndependenceDayOfferDiscountWindow : BaseWindow {
    [Inject] private        ItemPurchaseSuccededSignal   _itemPurhaseSuccededSignal;
    [Inject] private        ItemPurchaseFailedSignal     _itemPurchaseFailedSignal;
    [Inject] private        IScenesController            _scenesController;
    [Inject] private        IPaymentController           _paymentController;
    [Inject] private        DiggerProgressController     _diggerProgressController;
      
    [SerializeField] private TextMeshController                _price;
    [SerializeField] private GameObject                  _content;
    [SerializeField] private GameObject                  _spinner;
    [SerializeField] private TextMeshController          _excellentMessage;
    [SerializeField] private TextMeshController          _scoreMessage;
    [SerializeField] private TextMeshController          _discountMessage;
    [SerializeField] private TextMeshController          _rewardMessage;
    [SerializeField] private tk2dSprite                _iconSprite;
      
    private DiggerRewardInfo _rewardInfo;
      
    // BaseWindow
      
    public override void Initialize(BaseWindowParams @params) {
      // Purchase signals are subscribed before base initialization and removed in OnClose.
      _itemPurhaseSuccededSignal.Event += OnPurchaseSuccededEvent;
      _itemPurchaseFailedSignal.Event +=  OnPurchaseFailed;

      base.Initialize(@params);

      _price.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.IndependenceDayOffer));

      _excellentMessage.SetText(string.Format(Language.LanguageController.GetText(LangElement.IndependenceDayOfferDiscountWindowExcellentMessage), _diggerProgressController.MaxScore));
      _scoreMessage    .SetText(_diggerProgressController.MaxScore.ToString());
      // Reward tier taken from the best score. Its Id also names the icon, for example Id 2 gives
      // the sprite "RewardIcon2".
      _rewardInfo       =      Constants.GetRewardInfoForScore(_diggerProgressController.MaxScore);
      _discountMessage .SetText(string.Format("= {0}%",_rewardInfo.Discount.ToString()));
      _rewardMessage   .SetText(_rewardInfo.Coins.ToString());
      _iconSprite      .SetSprite("RewardIcon"+_rewardInfo.Id);
        
      ShowContent(true);
      GetAnimator().Play("Default");
    }

    public override void OnClose() {
      _itemPurhaseSuccededSignal.Event -= OnPurchaseSuccededEvent;
      _itemPurchaseFailedSignal.Event  -= OnPurchaseFailed;
      base.OnClose();
    }

    protected override void CloseButtonClick() {
      // Closing does not just hide the window. It returns to the map, with Digger recorded as the
      // scene it came from.
      _scenesController.LoadScene(SceneId.Map,   new Map.MapParams(Map.MapEntryMode.None, SceneId.Digger));
    }

    // Private methods

    private   void    OnPurchaseSuccededEvent(PurchaseData purchaseData) {
      // After a successful purchase the content is restored and the player leaves for the map.
      ShowContent(true);
      CloseButtonClick();
    }

    private   void    OnPurchaseFailed() {
      ShowContent(true);
    }

    private void OnBuyButtonClick() {
      // The spinner is shown until one of the purchase signals arrives.
      ShowContent(false);
      BuyPackage(ShopItemType.IndependenceDayOffer);
    }
    
    private void OnReplayButtonClick() {
      _scenesController.LoadScene(SceneId.Digger);
    }

    private void ShowContent(bool value) {
      _content.SetActive(value);
      _spinner.SetActive(!value);
    }

    private void BuyPackage(ShopItemType shopType) {
      // Saves the tier Id before buying, so the purchase can be linked to the discount tier that
      // was shown.
      _diggerProgressController.SavePurchaseId(_rewardInfo.Id);
      _paymentController.PurchaseItem(shopType);
    }
  }
}
