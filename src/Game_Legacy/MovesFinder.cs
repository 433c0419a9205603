/*
 * Searches the match-3 field for swaps that would form a line of three. Both public methods scan
 * cells column by column and skip empty or blocked cells. They also skip items lacking the
 * Movable, Selectable or Colorable properties and items that cannot make a combination.
 * GetFirstPossibleMove returns the first item with a valid swap partner, trying super-item swaps
 * before plain color swaps. GetAllPossibleCombinations collects every run of three that each swap
 * would create. Every test swaps two items in the real field, including their Coords, checks
 * lines, then swaps back, so the field is briefly changed during a call and restored before it
 * returns.
 */
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.GameField;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using UnityEngine;
using Random = Match3.Random.Match3Random;

namespace Game_Legacy
{
    public class MovesFinder : IMovesFinder
    {
        private readonly IField _field;

        public MovesFinder(IField field)
        {
            _field = field;
        }

        /// <summary>
        /// Returns the scanned item first and its swap partner second, or null when the scan finds
        /// no move.
        /// </summary>
        public List<BaseItem> GetFirstPossibleMove()
        {
            for (var i = 0; i < Scenes.Match3.Fields.Field.FIELD_WIDTH; i++)
            {
                for (var j = 0; j < Scenes.Match3.Fields.Field.FIELD_HEIGHT; j++)
                {
                    var cell = _field.Cells[i, j];
                    if (cell.Item == null || cell.IsUnderBlockers() ||
                        !cell.Item.HasProperties(new List<ItemProperty>
                        {
                            ItemProperty.Movable,
                            ItemProperty.Selectable,
                            ItemProperty.Colorable
                        }))
                    {
                        continue;
                    }

                    var colorableItem = cell.Item.GetColorableProperty();
                    if (!colorableItem.CanMakeCombination)
                    {
                        continue;
                    }

                    // Scan order, column-major here and fixed by GetCrossWithProperties for
                    // neighbours, decides which move is returned when several exist.
                    var possibleMovingItem = CheckPossibleMovesForItem(cell.Item);
                    if (possibleMovingItem != null)
                    {
                        return new List<BaseItem>
                        {
                            cell.Item,
                            possibleMovingItem
                        };
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns one list of three results per line found. Only lines through the scanned item's
        /// new position are tested, for each orthogonal neighbour it could swap with.
        /// </summary>
        public List<List<MovesFindResult>> GetAllPossibleCombinations()
        {
            var possibleCombinations = new List<List<MovesFindResult>>();
            for (var i = 0; i < Scenes.Match3.Fields.Field.FIELD_WIDTH; i++)
            {
                for (var j = 0; j < Scenes.Match3.Fields.Field.FIELD_HEIGHT; j++)
                {
                    var cell = _field.Cells[i, j];
                    if (cell.Item == null || cell.IsUnderBlockers() ||
                        !cell.Item.HasProperties(new List<ItemProperty>
                        {
                            ItemProperty.Movable,
                            ItemProperty.Selectable,
                            ItemProperty.Colorable
                        }))
                    {
                        continue;
                    }

                    var colorableItem = cell.Item.GetColorableProperty();
                    if (!colorableItem.CanMakeCombination)
                    {
                        continue;
                    }

                    possibleCombinations.AddRange(CheckAllPossibleCombinationsForItem(cell.Item));
                }
            }

            return possibleCombinations;
        }

        private List<List<MovesFindResult>> CheckAllPossibleCombinationsForItem(BaseItem item)
        {
            var combinations = new List<List<MovesFindResult>>();
            var crossItems = GetCrossWithProperties(item, new List<ItemProperty>
            {
                ItemProperty.Movable,
                ItemProperty.Selectable
            });

            foreach (var nearbyItem in crossItems)
            {
                combinations.AddRange(FindAllCombinationsForSwappedItems(nearbyItem, item));
            }

            return combinations;
        }

        /// <summary>
        /// The window covers two cells either side of the swapped-in position. A run is recorded
        /// when the count reaches exactly three, so a longer run yields only its first three cells
        /// within the window.
        /// </summary>
        private List<List<MovesFindResult>> FindAllCombinationsForSwappedItems(BaseItem nearbyItem, BaseItem item)
        {
            var combinations = new List<List<MovesFindResult>>();
            // Captured before the swap: this is the neighbour's original cell, which the scanned
            // item occupies after the swap.
            var coords = nearbyItem.Coords;
            // Changes the real field; the identical call below swaps back before returning.
            SwapItemsForCheckCombinations(nearbyItem, item);

            var color = item.GetColorableProperty().Color;
            var matchesCount = 0;
            var horizontalItems = new List<MovesFindResult>();
            for (var j = coords.Column - 2; j <= coords.Column + 2; j++)
            {
                // The moved cell is counted without a color check, and every other index goes
                // through IsCorrectSameColorItem, which rejects off-field coordinates before Cells
                // is indexed.
                if (coords.Column == j || IsCorrectSameColorItem(j, coords.Row, color))
                {
                    matchesCount++;
                    var cell = _field.Cells[j, coords.Row];
                    horizontalItems.Add(new MovesFindResult(cell.Item));
                }
                else
                {
                    matchesCount = 0;
                    // A color break resets both the count and the collected items, so only
                    // contiguous cells form a result.
                    horizontalItems.Clear();
                }

                if (matchesCount == 3)
                {
                    // Copied so the later Clear on a break does not empty an already recorded
                    // combination.
                    combinations.Add(new List<MovesFindResult>(horizontalItems));
                }
            }

            matchesCount = 0;
            var verticalItems = new List<MovesFindResult>();
            for (var j = coords.Row - 2; j <= coords.Row + 2; j++)
            {
                if (coords.Row == j || IsCorrectSameColorItem(coords.Column, j, color))
                {
                    matchesCount++;
                    var cell = _field.Cells[coords.Column, j];
                    verticalItems.Add(new MovesFindResult(cell.Item));
                }
                else
                {
                    matchesCount = 0;
                    verticalItems.Clear();
                }

                if (matchesCount == 3)
                {
                    combinations.Add(new List<MovesFindResult>(verticalItems));
                }
            }

            SwapItemsForCheckCombinations(nearbyItem, item);
            return combinations;
        }

        /// <summary>
        /// A super-item swap is preferred; the plain color check runs only when no super partner is
        /// found.
        /// </summary>
        private BaseItem CheckPossibleMovesForItem(BaseItem item)
        {
            var possibleSuperItem = CheckPossibleSuperMovesForItem(item);
            if (possibleSuperItem == null)
            {
                possibleSuperItem = CheckPossibleColorMovesForItem(item);
            }

            return possibleSuperItem;
        }

        /// <summary>
        /// SuperLong items never match by color here; they are paired only through the super check.
        /// </summary>
        private BaseItem CheckPossibleColorMovesForItem(BaseItem item)
        {
            var superableProperty = item.GetSuperableProperty();
            if (superableProperty != null && superableProperty.SuperId == SuperId.SuperLong)
            {
                return null;
            }

            var crossItems = GetCrossWithProperties(item, new List<ItemProperty>
            {
                ItemProperty.Movable,
                ItemProperty.Selectable
            });

            foreach (var nearbyItem in crossItems)
            {
                if (CheckCrossForCombination(nearbyItem, item))
                {
                    return nearbyItem;
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same scan as FindAllCombinationsForSwappedItems but stops at the first run.
        /// Every exit path undoes the swap. Example: the item moves into column 4 and columns 2 to
        /// 6 hold blue, red, the moved red, red, green; the count goes 0, 1, 2, 3 and returns true
        /// at column 5.
        /// </summary>
        private bool CheckCrossForCombination(BaseItem nearbyItem, BaseItem item)
        {
            var coords = nearbyItem.Coords;
            SwapItemsForCheckCombinations(nearbyItem, item);

            var color = item.GetColorableProperty().Color;
            var matchesCount = 0;
            for (var j = coords.Column - 2; j <= coords.Column + 2; j++)
            {
                if (coords.Column == j || IsCorrectSameColorItem(j, coords.Row, color))
                {
                    matchesCount++;
                }
                else
                {
                    matchesCount = 0;
                }

                if (matchesCount == 3)
                {
                    SwapItemsForCheckCombinations(nearbyItem, item);
                    return true;
                }
            }

            matchesCount = 0;
            for (var j = coords.Row - 2; j <= coords.Row + 2; j++)
            {
                if (coords.Row == j || IsCorrectSameColorItem(coords.Column, j, color))
                {
                    matchesCount++;
                }
                else
                {
                    matchesCount = 0;
                }

                if (matchesCount == 3)
                {
                    SwapItemsForCheckCombinations(nearbyItem, item);
                    return true;
                }
            }

            SwapItemsForCheckCombinations(nearbyItem, item);
            return false;
        }

        /// <summary>
        /// Cells are written using each item's current Coords before the Coords are exchanged, so
        /// this order is required. Calling the method again with the same arguments restores both
        /// the cells and the Coords.
        /// </summary>
        private void SwapItemsForCheckCombinations(BaseItem firstItem, BaseItem secondItem)
        {
            _field.GetCell(firstItem.Coords).Item = secondItem;
            _field.GetCell(secondItem.Coords).Item = firstItem;

            var cacheCoords = firstItem.Coords;
            firstItem.Coords = secondItem.Coords;
            secondItem.Coords = cacheCoords;
        }

        /// <summary>
        /// i is the column and j the row. Returns false for off-field coordinates, empty cells,
        /// items that cannot compose a combination, cells under a hiding blocker, and non-colorable
        /// items.
        /// </summary>
        private bool IsCorrectSameColorItem(int i, int j, ItemColor color)
        {
            if (!_field.IsCorrectCoords(i, j))
            {
                return false;
            }

            var item = _field.Cells[i, j].Item;
            if (item == null || !item.CanComposeCombination() || _field.Cells[i, j].IsUnderHidingBlocker())
            {
                return false;
            }

            var colorableItem = item.GetColorableProperty();
            if (colorableItem == null || !colorableItem.CanMakeCombination)
            {
                return false;
            }

            return colorableItem.Color == color;
        }

        /// <summary>
        /// Returns null when the item has no superable property or its SuperId is None. SuperLong
        /// takes any colorable, movable and selectable neighbour. Other supers need a neighbouring
        /// super whose SuperId is not Simple.
        /// </summary>
        private BaseItem CheckPossibleSuperMovesForItem(BaseItem item)
        {
            var superItem = item.GetSuperableProperty();
            if (superItem == null || superItem.SuperId == SuperId.None)
            {
                return null;
            }

            if (superItem.SuperId == SuperId.SuperLong)
            {
                var nearbyItemsForSuperLong = GetCrossWithProperties(item, new List<ItemProperty>
                {
                    ItemProperty.Colorable,
                    ItemProperty.Movable,
                    ItemProperty.Selectable
                });

                if (nearbyItemsForSuperLong.Count == 0)
                {
                    return null;
                }

                // The choice comes from Match3Random, so repeated calls on the same field may
                // return different partners.
                return nearbyItemsForSuperLong[Random.Range(0, nearbyItemsForSuperLong.Count)];
            }


            var nearbyItemsForRegularSuper = GetCrossWithProperties(item, new List<ItemProperty>
            {
                ItemProperty.Colorable,
                ItemProperty.Movable,
                ItemProperty.Superable,
                ItemProperty.Selectable
            });

            // FirstOrDefault gives null when no neighbour qualifies, and the caller then falls
            // back to the color check.
            return nearbyItemsForRegularSuper.FirstOrDefault(c =>
                c.GetSuperableProperty().SuperId != SuperId.Simple);
        }

        /// <summary>
        /// Returns up to four orthogonal neighbours in the order left, above, below and right,
        /// skipping off-field coordinates. An item at (0,0) can yield at most (1,0) and (0,1).
        /// </summary>
        private List<BaseItem> GetCrossWithProperties(BaseItem item, List<ItemProperty> properties)
        {
            var items = new List<BaseItem>();
            for (var i = item.Coords.Column - 1; i <= item.Coords.Column + 1; i++)
            {
                if (!_field.IsCorrectCoord(i))
                {
                    continue;
                }

                for (var j = item.Coords.Row - 1; j <= item.Coords.Row + 1; j++)
                {
                    if (!_field.IsCorrectCoord(j))
                    {
                        continue;
                    }

                    // Skips the four diagonal cells; the centre is excluded below by the item
                    // comparison.
                    if (i != item.Coords.Column && j != item.Coords.Row)
                    {
                        continue;
                    }

                    var cell = _field.Cells[i, j];
                    var nearbyItem = cell.Item;
                    // Also drops neighbours in blocked cells, neighbours missing any requested
                    // property, and pairs that the field reports as separated by an edge.
                    if (nearbyItem == null ||
                        nearbyItem == item ||
                        cell.IsUnderBlockers() ||
                        !nearbyItem.HasProperties(properties) ||
                        _field.ContainsEdgesBetweenItems(item, nearbyItem))
                    {
                        continue;
                    }

                    items.Add(nearbyItem);
                }
            }

            return items;
        }
    }
}
