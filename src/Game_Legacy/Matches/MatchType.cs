/*
 * Ten match shapes and causes, from simple and cross through super-long swaps to line bonus,
 * post-win and other.
 */
namespace Game_Legacy.Matches
{
    public enum MatchType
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
        Other
    }
}
