// The game's own code, written from its callers (BonusesController's package table,
// IBonusesController, BuyBonusWindow).

namespace Bonuses
{
    /// <summary>
    /// A bonus package on sale: the bonus and how many of it, e.g. Line9 is nine line bonuses.
    /// </summary>
    public enum BonusPackageType
    {
        Single3,
        Single9,
        Line3,
        Line9,
        Mixer3,
        Mixer9,
        Single1,
        Line1,
        Mixer1,
        CrossLines1,
        Rhombus1
    }
}
