/*
 * Searches a 9 by 9 field for swaps that would form a line of three same-coloured items. For each
 * eligible item it takes the four orthogonal neighbours and swaps each pair in the field model. It
 * then scans five cells along the column and row through the neighbour's old cell, and swaps back.
 * GetFirstPossibleMove returns the first working pair and tries super swaps before colour swaps.
 * GetAllPossibleCombinations gathers every three-item run found. Both briefly change cell contents
 * and items' Coords before restoring them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using UnityEngine;

namespace Game {
    public class MovesFinder : IMovesFinder {
        private readonly IFieldModel _fieldModel;

        public MovesFinder(IFieldModel fieldModel) {
            _fieldModel = fieldModel;
        }

        public List<BaseItem> GetFirstPossibleMove() {
            // Scans i and then j over fixed bounds 0..8, so the pair returned starts from the
            // lowest i, then the lowest j, that has a move.
            for (var i = 0; i < 9; i++) {
                for (var j = 0; j < 9; j++) {
                    var cell = _fieldModel.Cells[i, j];
                    // Only items that are movable, selectable and colorable, in a cell free of
                    // blockers, are tried as the moving item.
                    if (cell.Item == null || cell.IsUnderBlockers() ||
                        !cell.Item.HasProperties(new List<ItemProperty>() {ItemProperty.Movable, ItemProperty.Selectable, ItemProperty.Colorable}))
                        continue;
                    var colorable = cell.Item.GetColorableProperty();
                    if (!colorable.CanMakeCombination)
                        continue;

                    var closestItem = CheckPossibleMovesForItem(cell.Item);

                    // The scanned item comes first, then the neighbour to swap it with.
                    if (closestItem != null)
                        return new List<BaseItem>() {cell.Item, closestItem};
                }
            }

            // Null, not an empty list, means no move was found.
            return null;
        }

        public List<List<MovesFindResult>> GetAllPossibleCombinations() {
            var combinations = new List<List<MovesFindResult>>();
            for (var i = 0; i < 9; i++) {
                for (var j = 0; j < 9; j++) {
                    var cell = _fieldModel.Cells[i, j];
                    if (cell.Item == null || cell.IsUnderBlockers() ||
                        !cell.Item.HasProperties(new List<ItemProperty>() {ItemProperty.Movable, ItemProperty.Selectable, ItemProperty.Colorable}))
                        continue;
                    var colorable = cell.Item.GetColorableProperty();
                    if (!colorable.CanMakeCombination)
                        continue;

                    // Each swapped neighbour adds at most one run per axis, because a five-cell
                    // window can reach a count of 3 only once.
                    combinations.AddRange(CheckAllPossibleCombinationsForItem(cell.Item));
                }
            }

            return combinations;
        }

        private List<List<MovesFindResult>> CheckAllPossibleCombinationsForItem(BaseItem item) {
            var combinations = new List<List<MovesFindResult>>();
            var nearbyItems = GetCrossWithProperties(item, new List<ItemProperty> {ItemProperty.Movable, ItemProperty.Selectable});
            foreach (var nearbyItem in nearbyItems)
                combinations.AddRange(FindAllCombinationsForSwappedItems(nearbyItem, item));

            return combinations;
        }

        /// <summary>
        /// Runs the same five-cell scan as CheckCrossForCombination, but records the run instead of
        /// returning on the first hit.
        /// </summary>
        private List<List<MovesFindResult>> FindAllCombinationsForSwappedItems(BaseItem nearbyItem, BaseItem item) {
            var combinations = new List<List<MovesFindResult>>();
            var nearbyCoords = nearbyItem.Coords;

            // Puts item into the neighbour's cell, so the scan sees the field as it would be after
            // the move.
            SwapItemsForCheckCombinations(nearbyItem, item);

            // Matches are tested against the moved item's colour, not the neighbour's.
            ItemColor itemColor = item.GetColorableProperty().Color;

            int count = 0;
            Cell cell;
            var firstList = new List<MovesFindResult>();
            //Check for any coincidences in vertical
            for (var i = nearbyCoords.I - 2; i <= nearbyCoords.I + 2; i++) {
                if (nearbyCoords.I == i || IsCorrectSameColorItem(i, nearbyCoords.J, itemColor)) {
                    count++;
                    cell = _fieldModel.Cells[i, nearbyCoords.J];
                    // While the items are swapped, the centre cell holds item, so its result
                    // records the cell it would move to.
                    firstList.Add(new MovesFindResult(cell.Item));
                }
                else {
                    count = 0;
                    firstList.Clear();
                }

                if (count == 3) {
                    // The list is copied because firstList keeps changing as the scan goes on. A
                    // run longer than three keeps only its first three cells.
                    combinations.Add(new List<MovesFindResult>(firstList));
                }
            }

            count = 0;
            var secondList = new List<MovesFindResult>();
            //Check for any coincidences in horizontal
            for (var i = nearbyCoords.J - 2; i <= nearbyCoords.J + 2; i++) {
                if (nearbyCoords.J == i || IsCorrectSameColorItem(nearbyCoords.I, i, itemColor)) {
                    count++;
                    cell = _fieldModel.Cells[nearbyCoords.I, i];
                    secondList.Add(new MovesFindResult(cell.Item));
                }
                else {
                    count = 0;
                    secondList.Clear();
                }

                if (count == 3) {
                    combinations.Add(new List<MovesFindResult>(secondList));
                }
            }

            // The second swap puts both cells and Coords back as they were.
            SwapItemsForCheckCombinations(nearbyItem, item);

            return combinations;
        }

        /// <summary>
        /// Super swaps take priority. A plain colour match is searched only when no super pairing
        /// exists.
        /// </summary>
        private BaseItem CheckPossibleMovesForItem(BaseItem item) {
            var bestItem = CheckPossibleSuperMovesForItem(item);
            if (bestItem == null)
                bestItem = CheckPossibleColorMovesForItem(item);

            return bestItem;
        }

        private BaseItem CheckPossibleColorMovesForItem(BaseItem item) {
            var superable = item.GetSuperableProperty();
            // A SuperLong item never pairs by colour; its move comes only from the super search.
            if (superable != null && superable.SuperType == SuperType.SuperLong)
                return null;
            var nearbyItems = GetCrossWithProperties(item, new List<ItemProperty>() {ItemProperty.Movable, ItemProperty.Selectable});

            foreach (var nearbyItem in nearbyItems) {
                if (CheckCrossForCombination(nearbyItem, item)) {
                    return nearbyItem;
                }
            }

            return null;
        }

        private bool CheckCrossForCombination(BaseItem nearbyItem, BaseItem item) {
            var nearbyCoords = nearbyItem.Coords;

            // Temporary swap. Every return path below swaps back first, so the field is left
            // unchanged.
            SwapItemsForCheckCombinations(nearbyItem, item);

            ItemColor itemColor = item.GetColorableProperty().Color;

            int count = 0;
            for (var i = nearbyCoords.I - 2; i <= nearbyCoords.I + 2; i++) {
                if (nearbyCoords.I == i || IsCorrectSameColorItem(i, nearbyCoords.J, itemColor)) {
                    count++;
                }
                else {
                    count = 0;
                }

                if (count == 3) {
                    SwapItemsForCheckCombinations(nearbyItem, item);
                    return true;
                }
            }

            count = 0;
            for (var i = nearbyCoords.J - 2; i <= nearbyCoords.J + 2; i++) {
                if (nearbyCoords.J == i || IsCorrectSameColorItem(nearbyCoords.I, i, itemColor)) {
                    count++;
                }
                else {
                    count = 0;
                }

                //Все верно! Такой ход возможен,на выход из цикла!
                if (count == 3) {
                    SwapItemsForCheckCombinations(nearbyItem, item);
                    return true;
                }
            }

            SwapItemsForCheckCombinations(nearbyItem, item);
            return false;
        }

        /// <summary>
        /// Both cells are updated while each item's Coords still holds its old value, and only then
        /// are the Coords exchanged. Calling this twice restores the original state.
        /// </summary>
        private void SwapItemsForCheckCombinations(BaseItem firstItem, BaseItem secondItem) {
            _fieldModel.GetCell(firstItem.Coords).Item = secondItem;
            _fieldModel.GetCell(secondItem.Coords).Item = firstItem;

            ItemCoords coords = firstItem.Coords;
            firstItem.Coords = secondItem.Coords;
            secondItem.Coords = coords;
        }

        /// <summary>
        /// Out-of-field coordinates return false before any indexing, so a window that reaches past
        /// the edge, such as i = -1, just breaks the run. Empty cells, items that can't compose,
        /// cells under a hiding blocker and colorables that can't combine also break it.
        /// </summary>
        private bool IsCorrectSameColorItem(int i, int j, ItemColor color) {
            if (!_fieldModel.IsCorrectCoords(i, j))
                return false;

            var item = _fieldModel.Cells[i, j].Item;
            if (item == null || !item.CanComposeCombination() || _fieldModel.Cells[i, j].IsUnderHidingBlocker())
                return false;

            var colorable = item.GetColorableProperty();
            if (colorable == null || !colorable.CanMakeCombination)
                return false;

            return colorable.Color == color;
        }

        /// <summary>
        /// Non-superable and Simple items get no super move. A SuperLong item pairs with a random
        /// colorable neighbour, so the result depends on GameRandom's seed. Any other super type
        /// pairs with the first neighbour that is itself a non-Simple super.
        /// </summary>
        private BaseItem CheckPossibleSuperMovesForItem(BaseItem item) {
            var superable = item.GetSuperableProperty();
            if (superable == null || superable.SuperType == SuperType.Simple)
                return null;

            if (superable.SuperType == SuperType.SuperLong) {
                var items =
                    GetCrossWithProperties(item, new List<ItemProperty>() {ItemProperty.Colorable, ItemProperty.Movable, ItemProperty.Selectable});

                if (items.Count == 0)
                    return null;

                // Range excludes its upper bound, so the index stays within 0..Count-1.
                return items[GameRandom.Range(0, items.Count)];
            }

            var nearbyItems =
                GetCrossWithProperties(item,
                    new List<ItemProperty>() {ItemProperty.Colorable, ItemProperty.Movable, ItemProperty.Superable, ItemProperty.Selectable});

            return nearbyItems.FirstOrDefault(c => c.GetSuperableProperty().SuperType != SuperType.Simple);
        }

        /// <summary>
        /// Walks the 3x3 block around item and keeps only the orthogonal cells; the check below
        /// skips corners, where both i and j differ. Results come in the order (i-1,j), (i,j-1),
        /// (i,j+1), (i+1,j), skipping out-of-field indices, empty or blocked cells, item itself,
        /// and items failing HasProperties.
        /// </summary>
        private List<BaseItem> GetCrossWithProperties(BaseItem item, List<ItemProperty> properties) {
            var result = new List<BaseItem>();
            BaseItem nearby;
            for (var i = item.Coords.I - 1; i <= item.Coords.I + 1; i++) {
                if (!_fieldModel.IsCorrectCoord(i))
                    continue;
                for (var j = item.Coords.J - 1; j <= item.Coords.J + 1; j++) {
                    if (!_fieldModel.IsCorrectCoord(j))
                        continue;
                    if (i != item.Coords.I && j != item.Coords.J)
                        continue;

                    nearby = _fieldModel.Cells[i, j].Item;
                    if (nearby == null || nearby == item || _fieldModel.Cells[i, j].IsUnderBlockers() || !nearby.HasProperties(properties))
                        continue;

                    result.Add(nearby);
                }
            }

            return result;
        }
    }
}
