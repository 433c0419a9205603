/*
 * Finds matches after swapping two items, across the whole field, or among super items, each
 * returned as a MatchesContainer; ClearIgnoredItems clears its ignored items.
 */
using Game_Legacy.GameField;

namespace Game_Legacy.Matches
{
    public interface IMatchesFinder
    {
        MatchesContainer FindMatchesAfterSwap(BaseItem firstItem, BaseItem secondItem);
        MatchesContainer FindMatches();
        MatchesContainer FindSuperItems();
        void ClearIgnoredItems();
    }
}
