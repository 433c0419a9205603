/*
 * Turns ad reward events into analytics calls. A moves reward sends an extra-moves event to both
 * the main and the NorneRio analytics controllers. A coins reward sends only the main controller's
 * paid-ad gift event. The ad window subscribes this handler on open and removes it on close.
 */
using Mitaro.TreasureHunters.Analytics.NorneRio;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Windows.Ad.Events;

namespace Mitaro.TreasureHunters.Windows.Ad.EventHandlers
{
  public class SendAnalyticsForAd : IEventHandler<UserGetCoinsForAd>, IEventHandler<UserGetMovesForAd>
  {
    private readonly IMainAnalyticsController _mainAnalyticsController;
    private readonly INorneRioAnalyticsController _norneRioAnalyticsController;

    public SendAnalyticsForAd(IMainAnalyticsController mainAnalyticsController,
      INorneRioAnalyticsController norneRioAnalyticsController)
    {
      _mainAnalyticsController = mainAnalyticsController;
      _norneRioAnalyticsController = norneRioAnalyticsController;
    }

    public void Handle(UserGetMovesForAd eventMessage)
    {
      _mainAnalyticsController.SendGetExtraMovesAppGiftEvent();
      _norneRioAnalyticsController.SendGetExtraMovesPaidAd();
    }

    public void Handle(UserGetCoinsForAd eventMessage)
    {
      _mainAnalyticsController.SendPaidAdAppGiftEvent();
    }
  }
}
