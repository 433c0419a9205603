/*
 * Kinds of cross-promotion reported to analytics; only one member, CrossPromo = 0.
 */
namespace Mitaro.TreasureHunters.CrossPromo
{
    public enum CrossPromoType
    {
        CrossPromo,
    }
}
