/*
 * Shared base for seasonal offer windows. It keeps the SeasonOfferWindowParams passed in, runs its
 * callback when the window closes, and performs purchases with click analytics. Subclasses call
 * BuyPackage from their buy buttons.
 */
using Payment;
using UnityEngine;
using Zenject;
using Analytics.Main;

namespace Windows.SeasonOffer {
  public class BaseSeasonOfferWindow : BaseWindow {
    [Inject] protected readonly IPaymentController _paymentController;
    [Inject] protected readonly IShopController _shopController;
    [Inject] protected readonly IMainAnalyticsController _mainAnalyticsController;

    protected SeasonOfferWindowParams _params;


    // BaseWindow

    public override void Initialize(BaseWindowParams @params) {
      base.Initialize(@params);
      // The `as` cast gives null for other parameter types. OnClose and BuyPackage read _params,
      // so these windows must be opened with SeasonOfferWindowParams.
      _params = @params as SeasonOfferWindowParams;
    }

    public override void OnClose() {
      base.OnClose();
      if (_params.Callback != null)
        _params.Callback();
    }


    // Protected

    protected virtual void BuyPackage(ShopItemType shopType) {
      // Records the click, with the window's show place, before starting the platform purchase.
      _mainAnalyticsController.SendClickBuyEvent(shopType, new OfferTransactionContext(TransactionReason.Offer, 0, _params.ShowPlace));
      _paymentController.PurchaseItem(shopType);
    }
  }
}
