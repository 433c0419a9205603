/*
 * Classifies matches by shape and by the swap or bonus that produced them.
 */
namespace Match3.Matches
{
    /// <summary>
    /// Виды совпадений
    /// </summary>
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
