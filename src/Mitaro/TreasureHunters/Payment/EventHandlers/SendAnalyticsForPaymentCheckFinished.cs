/*
 * Reports every finished payment check to main analytics as a transaction server event. The check
 * result is passed as it is, whether the check succeeded or not.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Payment.Events;

namespace Mitaro.TreasureHunters.Payment.EventHandlers
{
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
