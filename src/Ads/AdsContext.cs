/*
 * Reason an ad is shown; both ShowAd and ad analytics take it.
 */
namespace Ads
{
    public enum AdsContext
    {
        Coins,
        Moves
    }
}
