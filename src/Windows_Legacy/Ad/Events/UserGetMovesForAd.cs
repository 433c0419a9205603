/*
 * Marker event that AdWindow publishes after granting the moves reward of an ad.
 */
namespace Windows_Legacy.Ad.Events
{
  public class UserGetMovesForAd : IEvent{}
}
