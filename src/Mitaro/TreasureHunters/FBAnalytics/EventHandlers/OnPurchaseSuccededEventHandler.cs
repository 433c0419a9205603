/*
 * Reports completed purchases to Facebook. Handle receives ItemPurchaseSucceded and, only when the
 * purchase's check result code is Success, collects the item id, currency code and price for
 * PurchaseData.Type and hands them to FBAnalyticsController.SendPurchased.
 */
using System;
using Payment;
using Payment.Events;

namespace FBAnalytics.EventHandlers
{
    public class OnPurchaseSuccededEventHandler : IEventHandler<ItemPurchaseSucceded>
    {
        private readonly FBAnalyticsController _fbAnalyticsController;
        private readonly IShopController _shopController;
        private readonly IPaymentController _paymentController;

        public OnPurchaseSuccededEventHandler(FBAnalyticsController fbAnalyticsController, IShopController shopController, IPaymentController paymentController)
        {
            _fbAnalyticsController = fbAnalyticsController;
            _shopController = shopController;
            _paymentController = paymentController;
        }

        public void Handle(ItemPurchaseSucceded eventMessage)
        {
            // An event with any other check result code is dropped, so no purchase is logged for
            // it.
            if (eventMessage.PurchaseData.CheckResult.GetCode() == PaymentCheckResultCode.Success)
            {
                _fbAnalyticsController.SendPurchased(
                    eventMessage.PurchaseData.Type,
                    _shopController.GetIdForItem(eventMessage.PurchaseData.Type),
                    _paymentController.GetCurrencyCodeForPackage(eventMessage.PurchaseData.Type),
                    (float)_paymentController.GetPriceValueForPackage(eventMessage.PurchaseData.Type)
                );
            }
        }
    }
}
