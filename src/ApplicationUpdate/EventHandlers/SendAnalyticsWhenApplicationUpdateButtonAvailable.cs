/*
 * Reacts to the ApplicationUpdateAvailable event by sending the update-label screen-view event
 * through the main analytics controller. The event carries no data, so each publish yields one
 * analytics call.
 */
using Analytics.Main;
using ApplicationUpdate.Events;

namespace ApplicationUpdate.EventHandlers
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
