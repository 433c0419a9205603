/*
 * Turns the reward events that AdWindow publishes into analytics calls. A moves reward reports to
 * both the main and the NorneRio controllers, and a coins reward reports only to the main one.
 * AdWindow registers this handler in Initialize and removes it in OnClose.
 */
using Analytics_Legacy.NorneRio;
using Analytics_Legacy.Main;
using Windows_Legacy.Ad.Events;

namespace Windows_Legacy.Ad.EventHandlers
{
  public class SendAnalyticsForAd : IEventHandler<UserGetCoinsForAd>, IEventHandler<UserGetMovesForAd>
  {
    private readonly IMainAnalyticsController _mainAnalyticsController;
    private readonly INorneRioAnalyticsController _norneRioAnalyticsController;

    public SendAnalyticsForAd(IMainAnalyticsController mainAnalyticsController, INorneRioAnalyticsController norneRioAnalyticsController)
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
