/*
 * Searches the field for swaps that would form a line of three same-colored items, and for swaps
 * that involve super items. Each candidate is tested by swapping the two items in the field,
 * scanning the lines through the moved item, and then swapping them back. Every search path
 * restores the field before returning, so callers see the board unchanged. GetFirstPossibleMove
 * returns the first playable pair it finds. GetAllPossibleCombinations collects every color line
 * that any swap would form.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

public class MovesFinder : IMovesFinder
{
    private readonly Field _field;

    public MovesFinder(Field field)
    {
        _field = field;
    }

    /// <summary>
    /// Scans the fixed 9 by 9 grid in index order. It returns a two-item list: the cell's item and
    /// the neighbor to swap it with. It returns null when no cell gives a move.
    /// </summary>
    public List<BaseItem> GetFirstPossibleMove()
    {
        IColorable colorable;
        Cell cell;
        BaseItem findItem;
        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                cell = _field.Cells[i, j];
                // A cell is skipped when it is empty, under a blocker, or its item lacks any of
                // the movable, selectable and colorable properties.
                if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperties(new List<ItemProperty> {ItemProperty.Movable, ItemProperty.Selectable, ItemProperty.Colorable})) {
                    continue;
                }
                colorable = cell.Item.GetColorableProperty();
                if (!colorable.CanMakeCombination) {
                    continue;
                }
                findItem = CheckPossibleMovesForItem(cell.Item);
                if (findItem != null)
                {
                    return new List<BaseItem>{ cell.Item, findItem };
                }
            }
        }
        return null;
    }

    /// <summary>
    /// Only color lines are collected here; super moves are not considered. The result is empty,
    /// not null, when nothing matches.
    /// </summary>
    public List<List<BaseItem>> GetAllPossibleCombinations() {
        List<List<BaseItem>> totalCombinations = new List<List<BaseItem>>();
        Cell cell;
        for (int i = 0; i < 9; i++) {
            for (int j = 0; j < 9; j++) {
                cell = _field.Cells[i, j];
                if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperties(new List<ItemProperty> {ItemProperty.Movable, ItemProperty.Selectable, ItemProperty.Colorable}))
                {
                    continue;
                }
                IColorable colorable = cell.Item.GetColorableProperty();
                if (!colorable.CanMakeCombination)
                {
                    continue;
                }
                totalCombinations.AddRange(CheckAllPossibleCombinationsForItem(cell.Item));
            }
        }
        return totalCombinations;
    }

    private List<List<BaseItem>> CheckAllPossibleCombinationsForItem(BaseItem item) {
        List<List<BaseItem>> combinations = new List<List<BaseItem>>();
        // Neighbors only need to be movable and selectable, so a non-colorable neighbor can still
        // be the swap partner.
        List<BaseItem> crossItems = GetCrossWithProperties(item, new List<ItemProperty>{ItemProperty.Movable, ItemProperty.Selectable});
        foreach (BaseItem nearbyItem in crossItems) {
            combinations.AddRange(FindAllCombinationsForSwappedItems(nearbyItem, item));
        }
        return combinations;
    }

    /// <summary>
    /// Each found line is a copy of the three items in the run when the count reaches three. Only
    /// lines through the cell that item occupies after the swap are checked.
    /// </summary>
    private List<List<BaseItem>> FindAllCombinationsForSwappedItems(BaseItem nearbyItem, BaseItem item) {
        List<List<BaseItem>> combinations = new List<List<BaseItem>>();
        // This is captured before the swap, so it holds the position that item moves into.
        ItemCoords itemCoords = nearbyItem.Coords;
        //Swap items for check formed line and then return items to starting positions.
        SwapItemsForCheckCombinations(nearbyItem, item);
        ItemColor color = item.GetColorableProperty().Color;
        int numOfSameColorItemsInLine = 0;
        List<BaseItem> combination = new List<BaseItem>();
        for (int i = itemCoords.I - 2; i <= itemCoords.I + 2; i++)
        {
            if (itemCoords.I == i || IsCorrectSameColorItem(i, itemCoords.J, color)) {
                numOfSameColorItemsInLine++;
                // This indexing is reached only for the centre or for coordinates that
                // IsCorrectSameColorItem has already validated.
                combination.Add(_field.Cells[i, itemCoords.J].Item);
            } else {
                numOfSameColorItemsInLine = 0;
                combination.Clear();
            }
            // The test is for exactly 3, so a run of 4 or 5 is recorded once, as its first three
            // items.
            if (numOfSameColorItemsInLine == 3) {
                combinations.Add(new List<BaseItem>(combination));
            }
        }
        numOfSameColorItemsInLine = 0;
        List<BaseItem> verticalCombination = new List<BaseItem>();
        for (int j = itemCoords.J - 2; j <= itemCoords.J + 2; j++)
        {
            if (itemCoords.J == j || IsCorrectSameColorItem(itemCoords.I, j, color))
            {
                numOfSameColorItemsInLine++;
                verticalCombination.Add(_field.Cells[itemCoords.I, j].Item);
            } else {
                numOfSameColorItemsInLine = 0;
                verticalCombination.Clear();
            }
            if (numOfSameColorItemsInLine == 3)
            {
                combinations.Add(new List<BaseItem>(verticalCombination));
            }
        }
        //Swap back items.
        SwapItemsForCheckCombinations(nearbyItem, item);
        return combinations;
    }

    /// <summary>
    /// Super moves take precedence; color lines are tried only when no super partner exists.
    /// </summary>
    private BaseItem CheckPossibleMovesForItem(BaseItem item)
    {
        BaseItem superBaseItem = CheckPossibleSuperMovesForItem(item);
        if (superBaseItem == null)
        {
            superBaseItem = CheckPossibleColorMovesForItem(item);
        }
        return superBaseItem;
    }

    private BaseItem CheckPossibleColorMovesForItem(BaseItem item)
    {
        IColorable colorable = item.GetColorableProperty();
        List<BaseItem> crossItems = GetCrossWithProperties(item, new List<ItemProperty>{ItemProperty.Movable, ItemProperty.Selectable});
        foreach (BaseItem nearbyItem in crossItems)
        {
            if (CheckCrossForCombination(nearbyItem, item))
            {
                return nearbyItem;
            }
        }
        return null;
    }

    /// <summary>
    /// nearbyItem - Item in which the exchange takes place.
    /// </summary>
    private bool CheckCrossForCombination(BaseItem nearbyItem, BaseItem item)
    {
        // Same scan as FindAllCombinationsForSwappedItems, but it stops at the first line of
        // three.
        ItemCoords itemCoords = nearbyItem.Coords;
        //Swap items for check formed line and then return items to starting positions.
        SwapItemsForCheckCombinations(nearbyItem, item);
        ItemColor color = item.GetColorableProperty().Color;
        int numOfSameColorItemsInLine = 0;
        for (int i = itemCoords.I - 2; i <= itemCoords.I + 2; i++)
        {
            if (itemCoords.I == i || IsCorrectSameColorItem(i, itemCoords.J, color))
            {
                numOfSameColorItemsInLine++;
            }
            else
            {
                numOfSameColorItemsInLine = 0;
            }
            if (numOfSameColorItemsInLine == 3)
            {
                // The swap is undone before each early return as well, so the field is always
                // restored.
                SwapItemsForCheckCombinations(nearbyItem, item);
                return true;
            }
        }
        numOfSameColorItemsInLine = 0;
        for (int j = itemCoords.J - 2; j <= itemCoords.J + 2; j++)
        {
            if (itemCoords.J == j || IsCorrectSameColorItem(itemCoords.I, j, color))
            {
                numOfSameColorItemsInLine++;
            }
            else
            {
                numOfSameColorItemsInLine = 0;
            }
            if (numOfSameColorItemsInLine == 3)
            {
                SwapItemsForCheckCombinations(nearbyItem, item);
                return true;
            }
        }
        //Swap back items.
        SwapItemsForCheckCombinations(nearbyItem, item);
        return false;
    }

    /// <summary>
    /// Both the cell contents and the items' own coordinates are exchanged. Calling this twice with
    /// the same pair returns everything to its starting state.
    /// </summary>
    private void SwapItemsForCheckCombinations(BaseItem firstItem, BaseItem secondItem)
    {
        _field.GetCell(firstItem.Coords).Item = secondItem;
        _field.GetCell(secondItem.Coords).Item = firstItem;

        ItemCoords swapIndex = firstItem.Coords;
        firstItem.Coords = secondItem.Coords;
        secondItem.Coords = swapIndex;
    }

    /// <summary>
    /// Out-of-range coordinates, empty cells, items that cannot compose combinations, cells under a
    /// hiding blocker and non-combinable colorables all count as no match.
    /// </summary>
    private bool IsCorrectSameColorItem(int i, int j, ItemColor color)
    {
        if (!_field.IsCorrectCoords(i, j))
        {
            return false;
        }

        BaseItem item = _field.Cells[i, j].Item;
        if (item == null)
        {
            return false;
        }

        if (!item.CanComposeCombination() || _field.Cells[i, j].IsUnderHidingBlocker())
        {
            return false;
        }

        IColorable colorable = item.GetColorableProperty();
        if (colorable == null || !colorable.CanMakeCombination)
        {
            return false;
        }
        return colorable.Color == color;
    }

    /// <summary>
    /// A Simple or absent superable gives no partner. A SuperLong item pairs with a random
    /// colorable neighbor. Any other super type needs a neighbor that is itself a non-Simple super
    /// item.
    /// </summary>
    private BaseItem CheckPossibleSuperMovesForItem(BaseItem item)
    {
        ISuperable superable = item.GetSuperableProperty();
        if (superable == null || superable.SuperType == SuperType.Simple)
        {
            return null;
        }
        if (superable.SuperType == SuperType.SuperLong)
        {
            List<BaseItem> crossItems = GetCrossWithProperties(item, new List<ItemProperty>{ItemProperty.Colorable, ItemProperty.Movable, ItemProperty.Selectable});
            if (crossItems.Count == 0)
            {
                return null;
            }
            // Random.Range with int bounds excludes the upper bound, so this picks a valid index.
            return crossItems[UnityEngine.Random.Range(0, crossItems.Count)];
        }
        List<BaseItem> simpleSuperableItems = GetCrossWithProperties(item, new List<ItemProperty>{ItemProperty.Colorable, ItemProperty.Movable, ItemProperty.Superable, ItemProperty.Selectable});
        return simpleSuperableItems.FirstOrDefault(c => c.GetSuperableProperty().SuperType != SuperType.Simple);
    }

    /// <summary>
    /// Walks the 3 by 3 block around the item and skips the diagonals and the item itself, leaving
    /// up to four orthogonal neighbors. Off-field indices, blocked cells and items missing any of
    /// the required properties are dropped.
    /// </summary>
    private List<BaseItem> GetCrossWithProperties(BaseItem item, List<ItemProperty> properties)
    {
        List<BaseItem> crossItems = new List<BaseItem>();
        BaseItem nearbyItem;
        for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
        {
            if (!_field.IsCorrectCoord(i))
            {
                continue;
            }
            for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
            {
                if (!_field.IsCorrectCoord(j))
                {
                    continue;
                }
                if (i != item.Coords.I && j != item.Coords.J)
                {
                    continue;
                }
                nearbyItem = _field.Cells[i, j].Item;
                if (nearbyItem == null || nearbyItem == item || _field.Cells[i, j].IsUnderBlockers() || !nearbyItem.HasProperties(properties))
                {
                    continue;
                }
                crossItems.Add(nearbyItem);
            }
        }
        return crossItems;
    }
}
