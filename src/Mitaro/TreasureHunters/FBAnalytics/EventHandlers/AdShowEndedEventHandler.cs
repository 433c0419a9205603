/*
 * Reports a paid ad to the analytics controller each time an AdWatchingFinished event arrives. The
 * event's contents are not read, and the controller is injected through the constructor.
 */
using Ads.Events;
using JetBrains.Annotations;

namespace FBAnalytics.EventHandlers
{
  [UsedImplicitly]
  public class AdShowEndedEventHandler : IEventHandler<AdWatchingFinished>
  {
    readonly FBAnalyticsController _fbAnalyticsController;

    public AdShowEndedEventHandler(FBAnalyticsController fbAnalyticsController)
    {
      _fbAnalyticsController = fbAnalyticsController;
    }

    public void Handle(AdWatchingFinished eventMessage)
    {
      _fbAnalyticsController.SendPaidAd();
    }
  }
}
