/*
 * Event with no data, published by the ad window after extra moves are granted for an ad.
 */
namespace Mitaro.TreasureHunters.Windows.Ad.Events
{
  public class UserGetMovesForAd
  {
  }
}
