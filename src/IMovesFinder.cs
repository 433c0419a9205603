/*
 * Returns the first possible move as an item list, or all combinations as nested lists.
 */
using System.Collections.Generic;
using Game;

public interface IMovesFinder
{
	List<BaseItem> GetFirstPossibleMove();

	List<List<BaseItem>> GetAllPossibleCombinations();
}
