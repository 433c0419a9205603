/*
 * Calls ActivateFB on the analytics controller each time an OnApplicationUnpausedEvent arrives, so
 * analytics activation repeats on every resume. The event payload is not used.
 */
using Pause.Events;
using JetBrains.Annotations;

namespace FBAnalytics.EventHandlers
{
  [UsedImplicitly]
  public class OnApplicationUnpausedEventHandler : IEventHandler<OnApplicationUnpausedEvent>
  {
    readonly FBAnalyticsController _fbAnalyticsController;

    public OnApplicationUnpausedEventHandler(FBAnalyticsController fbAnalyticsController)
    {
      _fbAnalyticsController = fbAnalyticsController;
    }

    public void Handle(OnApplicationUnpausedEvent eventMessage)
    {
      _fbAnalyticsController.ActivateFB();
    }
  }
}
