/*
 * Sends the update label screen-view analytics event each time an ApplicationUpdateAvailable event
 * is published; the event carries no data, so the handler ignores its argument.
 */
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.ApplicationUpdate.Events;

namespace Mitaro.TreasureHunters.ApplicationUpdate.EventHandlers
{
    public class SendAnalyticsWhenApplicationUpdateButtonAvailable : IEventHandler<ApplicationUpdateAvailable>
    {
        private readonly IMainAnalyticsController _mainAnalyticsController;

        public SendAnalyticsWhenApplicationUpdateButtonAvailable(IMainAnalyticsController mainAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
        }
        
        public void Handle(ApplicationUpdateAvailable eventMessage)
        {
            _mainAnalyticsController.SendUpdateLabelScreenViewEvent();
        }
    }
}
