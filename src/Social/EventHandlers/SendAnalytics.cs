/*
 * Forwards five social-network events to the main analytics controller, with one Handle overload
 * per event type. Each overload calls the matching send method with the event's social type or,
 * for AuthFailed, its text. Events pass through unchanged and unfiltered.
 */
using Analytics.Main;
using Social.Events;

namespace Social.EventHandlers
{
    public class SendAnalytics : IEventHandler<UserOpenedAuthForm>, IEventHandler<UserGotAppFriends>,
                                  IEventHandler<UserGotAllFriends>, IEventHandler<AuthFailed>,
                                  IEventHandler<UserGotUserData>
    {
        /// <summary>
        /// Set once by the constructor and never replaced. Nothing checks it for null, so a null
        /// controller fails only when the first event is handled.
        /// </summary>
        private readonly IMainAnalyticsController _mainAnalyticsController;
        public SendAnalytics(IMainAnalyticsController mainAnalyticsController)
        {
            _mainAnalyticsController = mainAnalyticsController;
        }
        public void Handle(UserGotUserData eventMessage)
        {
            _mainAnalyticsController.SendGetUserDataEvent(eventMessage.SocialType);
        }
        public void Handle(AuthFailed eventMessage)
        {
            _mainAnalyticsController.SendAuthFailEvent(eventMessage.Text);
        }
        public void Handle(UserGotAllFriends eventMessage)
        {
            _mainAnalyticsController.SendGetAllFriendsEvent(eventMessage.SocialType);
        }
        public void Handle(UserGotAppFriends eventMessage)
        {
            _mainAnalyticsController.SendGetFriendsInAppEvent(eventMessage.SocialType);
        }
        public void Handle(UserOpenedAuthForm eventMessage)
        {
            _mainAnalyticsController.SendAuthOpenFormEvent(eventMessage.SocialType);
        }
    }
}
