/*
 * Shows the base Independence Day package with its price and lets the player buy it or start the
 * Digger mode. A spinner hides the content while a purchase is pending. Either purchase signal
 * brings the content back, and the window stays open.
 */
using Digger;
using Digger.Signals;
using Payment;
using Payment.Signals;
using Scenes;
using Sound;
using UnityEngine;
using Zenject;

namespace Windows.SeasonOffer.IndependenceDay {
  public class IndependenceDayOfferWindow : BaseSeasonOfferWindow {
    [Inject] private        ItemPurchaseSuccededSignal   _itemPurhaseSuccededSignal;
    [Inject] private        ItemPurchaseFailedSignal     _itemPurchaseFailedSignal;
    [Inject] private        IScenesController            _scenesController;
    [Inject] private        DiggerProgressController     _diggerProgressController;
    
    [SerializeField] private TextMeshController                _price;
    [SerializeField] private GameObject                  _content;
    [SerializeField] private GameObject                  _spinner;
    
    // BaseWindow
    
    public override void Initialize(BaseWindowParams @params) {
      // Subscribed before base initialization and removed in OnClose.
      _itemPurhaseSuccededSignal.Event += OnPurchaseSuccededEvent;
      _itemPurchaseFailedSignal.Event +=  OnPurchaseFailed;

      base.Initialize(@params);

      InitializePackage();
      ShowContent(true);
      GetAnimator().Play("Default");
    }

    public override void OnClose() {
      _itemPurhaseSuccededSignal.Event -= OnPurchaseSuccededEvent;
      _itemPurchaseFailedSignal.Event  -= OnPurchaseFailed;
      base.OnClose();
    }

    protected override void BuyPackage(ShopItemType shopType) {
      // Saves purchase id 0 before the base class sends analytics and starts the purchase. The
      // discount window saves its tier Id instead.
      _diggerProgressController.SavePurchaseId(0);
      base.BuyPackage(shopType);
    }

    // Private methods

    private   void    OnPurchaseSuccededEvent(PurchaseData purchaseData) {
      // Unlike the discount window, success only restores the content and does not leave the
      // screen.
      ShowContent(true);
    }

    private   void    OnPurchaseFailed() {
      ShowContent(true);
    }

    private   void    InitializePackage() {
      _price.SetText((_paymentController.GetFormattedPriceForPackage(ShopItemType.IndependenceDayOffer)));
    }
    
    private   void    OnBuyButtonClick() {
      ShowContent(false);
      BuyPackage(ShopItemType.IndependenceDayOffer);
    }

    private   void    OnPlayButtonClick() {
      _scenesController.LoadScene(SceneId.Digger);
    }

    private   void    ShowContent(bool value) {
      _content.SetActive(value);
      _spinner.SetActive(!value);
    }
  }
}
