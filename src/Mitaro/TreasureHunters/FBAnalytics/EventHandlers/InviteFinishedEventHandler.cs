/*
 * Reports successful invites to the analytics controller with the count of invited user ids.
 * Unsuccessful invites are dropped without any call.
 */
using Social.Events;
using JetBrains.Annotations;

namespace FBAnalytics.EventHandlers
{
  [UsedImplicitly]
  public class InviteFinishedEventHandler : IEventHandler<InviteFinishedEvent>
  {
    readonly FBAnalyticsController _fbAnalyticsController;

    public InviteFinishedEventHandler(FBAnalyticsController fbAnalyticsController)
    {
      _fbAnalyticsController = fbAnalyticsController;
    }

    public void Handle(InviteFinishedEvent eventMessage)
    {
      // For example, a successful invite to five users calls SendInvite(5).
      if(eventMessage.IsSuccess)
        _fbAnalyticsController.SendInvite(eventMessage.InviteData.UserIds.Length);
    }
  }
}
