/*
 * Marker event that AdWindow publishes after granting the coins reward of an ad.
 */
namespace Windows_Legacy.Ad.Events
{
  public class UserGetCoinsForAd : IEvent{}
}
