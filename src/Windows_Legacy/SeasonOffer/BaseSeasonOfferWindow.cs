/*
 * Shared base for season offer windows. Initialize keeps the params as SeasonOfferWindowParams,
 * and OnClose runs their callback if one is set. BuyPackage logs a buy click with the offer
 * transaction context and show place, then asks the payment controller to purchase the item.
 */
using Analytics_Legacy.Main;
using Container;
using Models.Roots.Players.Payments;
using Payment;
using Windows_Legacy.Bank;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.SeasonOffer
{
    public class BaseSeasonOfferWindow : BaseWindow
    {
        [Inject]
        protected readonly IPaymentController _paymentController;
        [Inject]
        protected readonly IShopController _shopController;
        [Inject]
        protected readonly IMainAnalyticsController _mainAnalyticsController;

        protected SeasonOfferWindowParams _params;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            _params = @params as SeasonOfferWindowParams;
        }

        public override void OnClose()
        {
            base.OnClose();
            
            _params.Callback?.Invoke();
        }

        protected virtual void BuyPackage(ShopItemType shopType)
        {
            // The analytics event is sent before the purchase request, with an amount of 0.
            _mainAnalyticsController.SendClickBuyEvent(shopType, new TransactionContext_Legacy(TransactionContextType_Legacy.Offers, TransactionReason.Offer, 0, _params.ShowPlace));
            _paymentController.PurchaseItem(shopType);
        }
    }
}
