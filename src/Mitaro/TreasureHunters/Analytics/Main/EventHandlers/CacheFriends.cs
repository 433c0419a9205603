/*
 * When a social login ends with a response code equal to Authorized, hands the login profile, the
 * app-friend count and the invitable-friend count to the main analytics filler.
 */
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Social.Events;

namespace Mitaro.TreasureHunters.Analytics.Main.EventHandlers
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
            // Any other result code adds nothing to the filler.
            if (eventMessage.LoginResponse.Code == (int)SocialLoginResult.Authorized)
            {
                _filler.AddSocialData(eventMessage.Profile, _socialController.GetAppFriends().Count, _socialController.GetInvitableFriends().Count);
            }
        }
    }
}
