/*
 * Finds combinations after swapping two items or across the whole field, finds super items, and
 * clears ignored items.
 */
using Game;
using Game.Combinations;
public interface ICombinationsController
{
	CombinationsContainer FindCombinationsAfterSwap(BaseItem firstItem, BaseItem secondItem);

	CombinationsContainer FindCombinations();

	CombinationsContainer FindSuperItems();

	void ClearIgnoredItems();
}
