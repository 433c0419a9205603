/*
 * Searches the 9x9 field for swaps that would make a line of three same-coloured items. Each
 * public scan keeps only cells whose item is movable, selectable and colourable, is not under
 * blockers and can make a combination. It then tries that item's orthogonal neighbours. To test a
 * neighbour it really swaps both items in the field model, and their Coords too. It counts
 * matching colours within two cells of the moved item along each axis, then swaps back before
 * returning, so the field is changed only while a call runs. GetFirstPossibleMove stops at the
 * first hit and prefers super-item moves, while GetAllPossibleCombinations collects every line
 * found.
 */
using System.Collections.Generic;
using System.Linq;

namespace Mitaro.TreasureHunters.Game
{
    public class MovesFinder : IMovesFinder
    {
        private readonly Field.IFieldModel _fieldModel;

        public MovesFinder(Field.IFieldModel fieldModel)
        {
            _fieldModel = fieldModel;
        }

        /// <summary>
        /// Scans with i outer and j inner. Returns the first eligible item that has a move, paired
        /// with the neighbour to swap it with, or null if the field has no move.
        /// </summary>
        public List<BaseItem> GetFirstPossibleMove()
        {
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    var cell = _fieldModel.Cells[i, j];
                    if (cell.Item == null || 
                        cell.IsUnderBlockers() ||
                        !cell.Item.HasProperties(new List<ItemProperty>
                    {
                        ItemProperty.Movable,
                        ItemProperty.Selectable,
                        ItemProperty.Colorable
                    })) continue;

                    IColorable colorable = cell.Item.GetColorableProperty();
                    if (!colorable.CanMakeCombination) continue;

                    BaseItem nearbyItem = CheckPossibleMovesForItem(cell.Item);
                    if (nearbyItem != null) return new List<BaseItem> { cell.Item, nearbyItem };
                }
            }

            return null;
        }

        /// <summary>
        /// One eligible item can add several three-item lists, one per neighbour and axis that
        /// forms a line. The result is empty, not null, when nothing matches.
        /// </summary>
        public List<List<MovesFindResult>> GetAllPossibleCombinations()
        {
            var result = new List<List<MovesFindResult>>();
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    var cell = _fieldModel.Cells[i, j];
                    if (cell.Item == null || 
                        cell.IsUnderBlockers() ||
                        !cell.Item.HasProperties(new List<ItemProperty>
                    {
                        ItemProperty.Movable,
                        ItemProperty.Selectable,
                        ItemProperty.Colorable
                    })) continue;

                    IColorable colorable = cell.Item.GetColorableProperty();
                    if (!colorable.CanMakeCombination) continue;

                    result.AddRange(CheckAllPossibleCombinationsForItem(cell.Item));
                }
            }
            return result;
        }

        /// <summary>
        /// Neighbours here only need to be movable and selectable, not colourable.
        /// </summary>
        private List<List<MovesFindResult>> CheckAllPossibleCombinationsForItem(BaseItem item)
        {
            var result = new List<List<MovesFindResult>>();
            List<BaseItem> neighboringSimilarItems =
                GetCrossWithProperties(item, new List<ItemProperty> { ItemProperty.Movable, ItemProperty.Selectable });

            foreach (BaseItem nearbyItem in neighboringSimilarItems)
            {
                result.AddRange(FindAllCombinationsForSwappedItems(nearbyItem, item));
            }

            return result;
        }

        private List<List<MovesFindResult>> FindAllCombinationsForSwappedItems(BaseItem nearbyItem, BaseItem item)
        {
            var result = new List<List<MovesFindResult>>();
            // c is read before the swap, so afterwards it is where item sits, and lines through c
            // are tested against item's colour.
            ItemCoords c = nearbyItem.Coords;
            SwapItemsForCheckCombinations(nearbyItem, item);

            ItemColor color = item.GetColorableProperty().Color;
            int count = 0;

            Field.Cell current;
            var horizontal = new List<MovesFindResult>();
            // Walks five cells with J fixed, from I-2 to I+2. The centre holds the moved item, so
            // it counts without a colour check, while a mismatch or an off-field index resets the
            // run. A copy is stored when the run reaches exactly 3, so a run of 4 or 5 still
            // yields one list, holding its first three cells. Example: matches at I-2 and I-1 plus
            // the centre store a list at the centre.
            for (int i = c.I - 2; i <= c.I + 2; i++)
            {
                if (c.I == i || IsCorrectSameColorItem(i, c.J, color))
                {
                    ++count;
                    current = _fieldModel.Cells[i, c.J];
                    // MovesFindResult captures Coords now, during the swap, so results keep the
                    // post-move positions after the swap is undone.
                    horizontal.Add(new MovesFindResult(current.Item));
                }
                else
                {
                    count = 0;
                    horizontal.Clear();
                }
                if (count == 3)
                {
                    result.Add(new List<MovesFindResult>(horizontal));
                }
            }

            count = 0;
            var vertical = new List<MovesFindResult>();
            for (int j = c.J - 2; j <= c.J + 2; j++)
            {
                if (c.J == j || IsCorrectSameColorItem(c.I, j, color))
                {
                    ++count;
                    current = _fieldModel.Cells[c.I, j];
                    vertical.Add(new MovesFindResult(current.Item));
                }
                else
                {
                    count = 0;
                    vertical.Clear();
                }
                if (count == 3)
                {
                    result.Add(new List<MovesFindResult>(vertical));
                }
            }

            // The second call is the inverse of the first and restores both cells and both Coords.
            SwapItemsForCheckCombinations(nearbyItem, item);
            return result;
        }

        private BaseItem CheckPossibleMovesForItem(BaseItem item)
        {
            // Super moves win; ordinary colour moves are checked only when none is found.
            BaseItem nearbySuperItem = CheckPossibleSuperMovesForItem(item);
            return nearbySuperItem ?? CheckPossibleColorMovesForItem(item);
        }

        private BaseItem CheckPossibleColorMovesForItem(BaseItem item)
        {
            ISuperable superable = item.GetSuperableProperty();
            // A SuperLong item gets no colour-based move and relies on the super check alone.
            if (superable != null && superable.SuperType == SuperType.SuperLong) return null;

            List<BaseItem> neighboringSimilarItems =
                GetCrossWithProperties(item, new List<ItemProperty> { ItemProperty.Movable, ItemProperty.Selectable});
            foreach (BaseItem nearbyItem in neighboringSimilarItems)
            {
                if (CheckCrossForCombination(nearbyItem, item))
                    return nearbyItem;
            }
            return null;
        }

        /// <summary>
        /// Uses the same swap-and-scan as FindAllCombinationsForSwappedItems but only answers
        /// whether a line of three forms. Every return path swaps back first.
        /// </summary>
        private bool CheckCrossForCombination(BaseItem nearbyItem, BaseItem item)
        {
            ItemCoords c = nearbyItem.Coords;
            SwapItemsForCheckCombinations(nearbyItem, item);

            ItemColor color = item.GetColorableProperty().Color;
            int count = 0;

            for (int i = c.I - 2; i <= c.I + 2; i++)
            {
                if (c.I == i || IsCorrectSameColorItem(i, c.J, color))
                {
                    ++count;
                }
                else
                {
                    count = 0;
                }
                if (count == 3)
                {
                    SwapItemsForCheckCombinations(nearbyItem, item);
                    return true;
                }
            }

            for (int j = c.J - 2; j <= c.J + 2; j++)
            {
                if (c.J == j || IsCorrectSameColorItem(c.I, j, color))
                {
                    ++count;
                }
                else
                {
                    count = 0;
                }
                if (count == 3)
                {
                    SwapItemsForCheckCombinations(nearbyItem, item);
                    return true;
                }
            }

            SwapItemsForCheckCombinations(nearbyItem, item);
            return false;
        }

        /// <summary>
        /// Cells are written before Coords are exchanged because GetCell uses the Coords each item
        /// still holds. Swapping Coords first would write each item back into its own cell.
        /// </summary>
        private void SwapItemsForCheckCombinations(BaseItem firstItem, BaseItem secondItem)
        {
            _fieldModel.GetCell(firstItem.Coords).Item = secondItem;
            _fieldModel.GetCell(secondItem.Coords).Item = firstItem;

            ItemCoords center = firstItem.Coords;
            firstItem.Coords = secondItem.Coords;
            secondItem.Coords = center;
        }

        /// <summary>
        /// Only hiding blockers are checked here, so an item under another blocker can complete a
        /// line even though this class never picks it as the item to move.
        /// </summary>
        private bool IsCorrectSameColorItem(int i, int j, ItemColor color)
        {
            if (!_fieldModel.IsCorrectCoords(i, j)) return false;
            BaseItem item = _fieldModel.Cells[i, j].Item;
            if (item == null || !item.CanComposeCombination() || _fieldModel.Cells[i, j].IsUnderHidingBlocker()) return false;
            IColorable colorable = item.GetColorableProperty();
            if (colorable == null || !colorable.CanMakeCombination) return false;
            return colorable.Color == color;
        }

        private BaseItem CheckPossibleSuperMovesForItem(BaseItem item)
        {
            ISuperable superable = item.GetSuperableProperty();
            if (superable == null || superable.SuperType == SuperType.None) return null;

            if (superable.SuperType == SuperType.SuperLong)
            {
                // The SuperLong partner is drawn through GameRandom, so the pick follows the
                // shared seed. The result is null when no neighbour qualifies.
                List<BaseItem> nearbySuperItems = GetCrossWithProperties(item, 
                    new List<ItemProperty>{ItemProperty.Colorable, ItemProperty.Movable, ItemProperty.Selectable});
                return nearbySuperItems.Count == 0 ? null : nearbySuperItems[GameRandom.Range(0, nearbySuperItems.Count)];
            }

            List<BaseItem> nearbySuperItems1 = GetCrossWithProperties(item, 
                new List<ItemProperty> { ItemProperty.Colorable, ItemProperty.Movable, ItemProperty.Superable, ItemProperty.Selectable });
            // Other super types need a superable neighbour whose type is not Simple. The first one
            // in scan order is returned.
            return nearbySuperItems1.FirstOrDefault(c => c.GetSuperableProperty().SuperType != SuperType.Simple);
        }

        /// <summary>
        /// Checks the 3x3 block but keeps only cells sharing the item's row or column, at most
        /// four. It skips off-field indices, the item itself, empty cells, cells under blockers and
        /// items lacking any of properties. Example: an item at (0,0) can yield only (0,1) and
        /// (1,0).
        /// </summary>
        private List<BaseItem> GetCrossWithProperties(BaseItem item, List<ItemProperty> properties)
        {
            var result = new List<BaseItem>();
            for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
            {
                if (!_fieldModel.IsCorrectCoord(i)) continue;
                for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
                {
                    if (!_fieldModel.IsCorrectCoord(j)) continue;
                    if (i != item.Coords.I && j != item.Coords.J) continue;

                    BaseItem current = _fieldModel.Cells[i, j].Item;
                    if (current == null || current == item || _fieldModel.Cells[i, j].IsUnderBlockers() || !current.HasProperties(properties))
                        continue;

                    result.Add(current);
                }
            }

            return result;
        }
    }

    /// <summary>
    /// Pairs an item with the Coords it had when the result was made; later moves do not update
    /// them.
    /// </summary>
    public class MovesFindResult
    {
        public MovesFindResult(BaseItem item)
        {
            Item = item;
            Coords = Item.Coords;
        }

        public BaseItem Item { get; private set; }
        public ItemCoords Coords { get; private set; }
    }
}
