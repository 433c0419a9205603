/*
 * Lists the two reasons an ad can be requested: coins or moves.
 */
namespace Mitaro.TreasureHunters.Ads
{
    public enum AdsContext
    {
        Coins,
        Moves
    }
}
