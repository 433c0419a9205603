/*
 * Turns each finished social login into a third-party login report. It passes the login type taken
 * from the response and marks the call reason as Login, without checking any result on the event.
 */
using Social.Events;
using JetBrains.Annotations;

namespace FBAnalytics.EventHandlers
{
  [UsedImplicitly]
  public class SendThirdPartLoginForSocial : IEventHandler<SocialLoginFinished>
  {
    readonly FBAnalyticsController _fbAnalyticsController;

    public SendThirdPartLoginForSocial(FBAnalyticsController fbAnalyticsController)
    {
      _fbAnalyticsController = fbAnalyticsController;
    }

    public void Handle(SocialLoginFinished eventMessage)
    {
      _fbAnalyticsController.SendThirdPartyLogin(eventMessage.LoginResponse.Type,
        ThirdPartyLoginCallReason.Login);
    }
  }
}
