/*
 * Hands the check result of each PaymentCheckFinished event to the main analytics controller as a
 * transaction server event; OpenIABShopController publishes one for every finished payment check,
 * failed or not.
 */
namespace Payment.EventHandlers
{
    using Analytics.Main;
    using Events;

    public class SendAnalyticsForPaymentCheckFinished : IEventHandler<PaymentCheckFinished>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;

        public SendAnalyticsForPaymentCheckFinished(IMainAnalyticsController mainAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
        }

        public void Handle(PaymentCheckFinished eventMessage)
        {
            _mainAnalyticsController.SendTransactionServerEvent(eventMessage.CheckResult);
        }
    }
}
