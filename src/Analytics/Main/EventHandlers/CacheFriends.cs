/*
 * Refreshes the main analytics filler's social data after a social login: on an access-granted
 * response it passes the login profile and the current app-friend and invitable-friend counts to
 * the filler.
 */
using Social;
using Social.Events;

namespace Analytics.Main.EventHandlers
{
    public class CacheFriends : IEventHandler<SocialLoginFinished>
    {
        private readonly MainAnalyticsEventFiller _filler;
        private readonly ISocialController _socialController;

        public CacheFriends(MainAnalyticsEventFiller filler, ISocialController socialController)
        {
            _filler = filler;
            _socialController = socialController;
        }

        public void Handle(SocialLoginFinished eventMessage)
        {
            // Any other response code leaves the filler untouched.
            if (eventMessage.LoginResponse.Code == (int)ResponseCodes.AccessGranted)
            {
                _filler.AddSocialData(eventMessage.Profile, _socialController.GetAppFriends().Count, _socialController.GetInvitableFriends().Count);
            }
        }
    }
}
