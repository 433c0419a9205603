/*
 * Kinds of match and swap the board recognises, Simple = 0 through Other = 9; values are implicit,
 * so declaration order defines them.
 */
namespace Mitaro.TreasureHunters.Game.Combinations
{
    public enum CombinationType
    {
        Simple,
        Cross,
        LongHorizontal,
        LongVertical,
        SuperLong,
        SwapTwoSuperLong,
        SwapSuperLongAndNotSuperLong,
        LineBonus,
        PostWin,
        Other,
    }
}
