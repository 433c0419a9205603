/*
 * On each GPGLoggedEvent, records a third-party login of the Google Play Game Service kind with
 * the analytics controller. None of the event's own fields are read.
 */
using GPG.Events;
using JetBrains.Annotations;

namespace FBAnalytics.EventHandlers
{
  [UsedImplicitly]
  public class GPGLoggedEventHandler : IEventHandler<GPGLoggedEvent>
  {
    readonly FBAnalyticsController _fbAnalyticsController;

    public GPGLoggedEventHandler(FBAnalyticsController fbAnalyticsController)
    {
      _fbAnalyticsController = fbAnalyticsController;
    }

    public void Handle(GPGLoggedEvent eventMessage)
    {
      _fbAnalyticsController.SendThirdPartyLogin(ThirdPartyLoginType.GooglePlayGameService);
    }
  }
}
