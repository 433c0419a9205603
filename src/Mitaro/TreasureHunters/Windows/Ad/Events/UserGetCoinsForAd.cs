/*
 * Event with no data, published by the ad window after coins are granted for an ad.
 */
namespace Mitaro.TreasureHunters.Windows.Ad.Events
{
  public class UserGetCoinsForAd
  {
  }
}
