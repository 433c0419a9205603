/*
 * Reports the start of a shop purchase to Facebook analytics. When an ItemPurchaseStarted event
 * arrives, Handle looks up the item id from the shop controller and the currency code and price
 * from the payment controller, all keyed by the event's ShopType, and passes them to
 * FBAnalyticsController.SendInitiatedCheckout.
 */
using Payment;
using Payment.Events;

namespace FBAnalytics.EventHandlers
{
    public class OnPurchaseStartedEventHandler : IEventHandler<ItemPurchaseStarted>
    {
        private readonly FBAnalyticsController _fbAnalyticsController;
        private readonly IShopController _shopController;
        private readonly IPaymentController _paymentController;

        public OnPurchaseStartedEventHandler(FBAnalyticsController fbAnalyticsController, IShopController shopController, IPaymentController paymentController)
        {
            _fbAnalyticsController = fbAnalyticsController;
            _shopController = shopController;
            _paymentController = paymentController;
        }

        public void Handle(ItemPurchaseStarted eventMessage)
        {
            // The price is cast to float because the checkout event takes its value to sum as a
            // float.
            _fbAnalyticsController.SendInitiatedCheckout(
                eventMessage.ShopType,
                _shopController.GetIdForItem(eventMessage.ShopType),
                _paymentController.GetCurrencyCodeForPackage(eventMessage.ShopType),
                (float)_paymentController.GetPriceValueForPackage(eventMessage.ShopType)
            );
        }
    }
}
