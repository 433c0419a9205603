/*
 * Forwards successful app requests to the analytics controller along with how many user ids the
 * invite data holds. Failed requests send nothing.
 */
using Social.Events;
using JetBrains.Annotations;

namespace FBAnalytics.EventHandlers
{
  [UsedImplicitly]
  public class AppRequestFinishedEventHandler : IEventHandler<AppRequestFinishedEvent>
  {
    readonly FBAnalyticsController _fbAnalyticsController;

    public AppRequestFinishedEventHandler(FBAnalyticsController fbAnalyticsController)
    {
      _fbAnalyticsController = fbAnalyticsController;
    }

    public void Handle(AppRequestFinishedEvent eventMessage)
    {
      // For example, a successful request with three user ids calls SendRequest(3).
      if(eventMessage.IsSuccess)
        _fbAnalyticsController.SendRequest(eventMessage.InviteData.UserIds.Length);
    }
  }
}
