/*
 * Searches the board for matches after a given swap, across the whole field, or for super items,
 * each returning a CombinationsContainer; ClearIgnoredItems resets an ignore set.
 */
namespace Mitaro.TreasureHunters.Game.Combinations
{
    public interface ICombinationsController
    {
        CombinationsContainer FindCombinationsAfterSwap(BaseItem firstItem, BaseItem secondItem);

        CombinationsContainer FindCombinations();

        CombinationsContainer FindSuperItems();

        void ClearIgnoredItems();
    }
}
