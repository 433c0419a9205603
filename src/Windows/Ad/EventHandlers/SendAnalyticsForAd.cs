/*
 * Sends analytics for rewards earned by watching an ad, reacting to the two events that AdWindow
 * publishes. The moves event goes to both the main and the NorneRio analytics controllers, while
 * the coins event goes only to the main one. AdWindow adds this handler type when it initializes
 * and removes it when it closes.
 */
using Analytics.NorneRio;
using Analytics.Main;
using Windows.Ad.Events;

namespace Windows.Ad.EventHandlers
{
    public class SendAnalyticsForAd :
        IEventHandler<UserGetMovesForAd>,
        IEventHandler<UserGetCoinsForAd>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;
        private readonly INorneRioAnalyticsController _norneRioAnalyticsController;
        
        public SendAnalyticsForAd(
            IMainAnalyticsController mainAnalyticsController,
            INorneRioAnalyticsController norneRioAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
            _norneRioAnalyticsController = norneRioAnalyticsController;
        }
        
        public void Handle(UserGetMovesForAd eventMessage)
        {
            _mainAnalyticsController.SendGetExtraMovesAppGiftEvent();
            _norneRioAnalyticsController.SendGetExtraMovesPaidAd();
        }

        public void Handle(UserGetCoinsForAd eventMessage)
        {
            _mainAnalyticsController.SendPaidAdAppGiftEvent();
        }
    }
}
