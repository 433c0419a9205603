/*
 * When a social login-and-sync event arrives with an Ok login response, passes the profile and the
 * counts of app friends and invitable friends to the main analytics filler. Any other response
 * code leaves the filler untouched.
 */
using Events_Legacy;
using Social_Legacy.Events;
using Social_Legacy;

namespace Analytics_Legacy.Main.EventHandlers
{
  public class CacheFriends : IEventHandler<SocialLoginAndSyncFinished>
  {
    private readonly MainAnalyticsEventFiller _filler;
    private readonly ISocialController _socialController;

    public CacheFriends (MainAnalyticsEventFiller filler, ISocialController socialController)
    {
      _filler = filler;
      _socialController = socialController;
    }

    public void Handle (SocialLoginAndSyncFinished eventMessage)
    {
      if (eventMessage.LoginResponse.Code == ResponseCode.Ok)
      {
        _filler.AddSocialData (eventMessage.Profile, _socialController.GetAppFriends ().Count, _socialController.GetInvitableFriends ().Count);
      }
    }
  }
}
