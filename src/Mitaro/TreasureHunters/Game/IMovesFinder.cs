/*
 * Finds possible moves: the first as a list of items, or all combinations as nested lists.
 */
using System.Collections.Generic;

namespace Game
{
    public interface IMovesFinder
    {
        List<BaseItem> GetFirstPossibleMove();

		List<List<MovesFindResult>> GetAllPossibleCombinations();
	}
}
