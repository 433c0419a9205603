/*
 * Finds possible moves: the first as a list of items, or all as nested result lists.
 */
using System.Collections.Generic;

namespace Game_Legacy
{
    public interface IMovesFinder
    {
        List<BaseItem> GetFirstPossibleMove();
        List<List<MovesFindResult>> GetAllPossibleCombinations();
    }
}
