/*
 * Base for seasonal offer windows. It keeps the SeasonOfferWindowParams passed to Initialize and
 * invokes their callback after the window closes. Subclasses buy a shop item through BuyPackage,
 * which sends an analytics click event before starting the purchase.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Payment;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.SeasonOffer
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
            // The as cast yields null for any other params type, and OnClose and BuyPackage then
            // throw NullReferenceException when they read _params.
            _params = @params as SeasonOfferWindowParams;
        }

        public override void OnClose()
        {
            base.OnClose();
            if (_params.Callback != null)
            {
                _params.Callback();
            }
        }

        protected virtual void BuyPackage(ShopItemType shopType)
        {
            // The transaction context carries amount 0 and the params' ShowPlace.
            _mainAnalyticsController.SendClickBuyEvent(shopType, new OfferTransactionContext(TransactionReason.Offer, 0, _params.ShowPlace));
            _paymentController.PurchaseItem(shopType);
        }
    }
}
