/*
 * Detects combinations on a 9 by 9 board held by the field model and packs them into a
 * CombinationsContainer, tagging each group with a CombinationType and a center item. After a
 * swap, pairs of super items are checked first in both orders. Such a pair may produce a
 * board-wide, 3 by 3 or two-item group, sometimes changing the super types of the items involved.
 * Otherwise the board is scanned for same-color runs in both directions, crossing runs are merged
 * into crosses, and each remaining run is classed by length. The swapped pair and a list of
 * ignored items persist between calls: the pair steers center choice, and runs with no destroyable
 * item are skipped by later scans until ClearIgnoredItems runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using UnityEngine;

namespace Game.Combinations
{
    public class CombinationsController : ICombinationsController
    {
        #region Const

        /// <summary>
        /// Only chooses the index order in FindInLineItems: Horizontal walks the first cell index
        /// with the second fixed, Vertical the reverse.
        /// </summary>
        private enum CombinationDirectionType
        {
            Horizontal,
            Vertical
        }

		#endregion



        private readonly IFieldModel _fieldModel;

        /// <summary>
        /// Set by FindCombinationsAfterSwap and never reset in this class, so a later plain
        /// FindCombinations call still prefers these two items as centers.
        /// </summary>
        private BaseItem _firstSwapItem;
        private BaseItem _secondSwapItem;
        /// <summary>
        /// Items from runs of three or more in which no item can be destroyed. FindInLineItems
        /// treats them like empty cells, so they split runs until ClearIgnoredItems empties the
        /// list.
        /// </summary>
        private List<BaseItem> _ignoredItems = new List<BaseItem>();



        public CombinationsController(IFieldModel fieldModel)
        {
            _fieldModel = fieldModel;
        }

        /// <summary>
        /// The swap pair is stored first because AddItemsToContainer reads it to pick centers.
        /// Super pairs are tried as (first, second) and then (second, first) because
        /// FindSuperCombinations only has rules for some orders. For example, a Cross with a
        /// SuperLong gives null in the first order and a same-color group in the second. Only when
        /// both orders return null is the board scanned for ordinary runs.
        /// </summary>
        public CombinationsContainer FindCombinationsAfterSwap(BaseItem firstItem, BaseItem secondItem)
        {
            _firstSwapItem = firstItem;
            _secondSwapItem = secondItem;

            CombinationsContainer result = null;

			// Пытаемся найти суперкомбинации
            result = FindSuperCombinations(firstItem, secondItem);
            if (result == null)
                result = FindSuperCombinations(secondItem, firstItem);
            if (result == null)
            // если суперкомбинаций не нашли, то отдаем стандартную комбинацию
                result = FindCombinations();

            return result;
        }

        /// <summary>
        /// The horizontal scan runs first and may add items to the ignore list, which the vertical
        /// scan in the same call then skips. The vertical list is trimmed in place by
        /// FindFiguresInCombinations.
        /// </summary>
        public CombinationsContainer FindCombinations()
        {
            List<List<BaseItem>> horizontalLines = FindInLineItems(CombinationDirectionType.Horizontal);
            List<List<BaseItem>> verticalLines = FindInLineItems(CombinationDirectionType.Vertical);
            return FindFiguresInCombinations(horizontalLines, verticalLines);
        }

        /// <summary>
        /// Returns an empty container when no unblocked super item exists; otherwise it returns one
        /// PostWin group whose Items are those super items, with no center set. The board is
        /// scanned once for the test and again for the group that is added.
        /// </summary>
        public CombinationsContainer FindSuperItems()
        {
            var result = new CombinationsContainer();
            var combinationInfo = GetAllSuperItems();
            if (combinationInfo.Items.Count > 0)
                result.AddCombinationInfo(CombinationType.PostWin, GetAllSuperItems());
            return result;
        }

        /// <summary>
        /// Nothing else in this class clears the ignore list, so previously ignored items can form
        /// runs again only after this call.
        /// </summary>
        public void ClearIgnoredItems()
        {
            _ignoredItems.Clear();
        }

        /// <summary>
        /// Returns null when either item has no super property or when the pair of super types has
        /// no rule in this order; the caller then tries the other order or falls back to ordinary
        /// runs. Two SuperLong items are handled before the switch because that rule does not
        /// depend on order. With a SuperLong first, a Simple second selects every item of the
        /// second item's color, and a line or Cross second also spreads its super type over that
        /// color group.
        /// </summary>
        private CombinationsContainer FindSuperCombinations(BaseItem firstItem, BaseItem secondItem)
        {
            CombinationsContainer result = null;

            var firstItemSuperType = firstItem.GetSuperableProperty();
            var secondItemSuperType = secondItem.GetSuperableProperty();

            if (firstItemSuperType == null || secondItemSuperType == null)
                return null;

            if (firstItemSuperType.SuperType == SuperType.SuperLong && secondItemSuperType.SuperType == SuperType.SuperLong)
            {
                result = GetAllItemsForTwoSuperLong(firstItem, secondItem);
            }
            else
            {
                switch (firstItemSuperType.SuperType)
                {
                    case SuperType.SuperLong:
                        var secondItemColor = secondItem.GetColorableProperty();
                        switch (secondItemSuperType.SuperType)
                        {
                            case SuperType.Simple:
                                result = GetAllItemsSameColor(firstItem, secondItemColor.Color);
                                break;
                            case SuperType.LongHorizontal: case SuperType.LongVertical: case SuperType.Cross:
                                result = GetAllItemsSameColorAndChangeSuperType(firstItem,
                                    secondItemColor.Color, secondItemSuperType.SuperType);
                                break;
                        }
                        break;
                    case SuperType.Cross:
                        switch (secondItemSuperType.SuperType)
                        {
                            case SuperType.Cross:
                                result = GetDoubleSquare(firstItem, secondItem);
                                break;
                            case SuperType.LongHorizontal:
                                result = GetSquareAndChangeSuperType(firstItem, SuperType.LongHorizontal);
                                break;
                            case SuperType.LongVertical:
                                result = GetSquareAndChangeSuperType(firstItem, SuperType.LongVertical);
                                break;
                        }
                        break;
                    case SuperType.LongHorizontal:
                        switch (secondItemSuperType.SuperType)
                        {
                            case SuperType.LongHorizontal : case SuperType.LongVertical:
                                result = GetHorizontalAndVertical(firstItem, secondItem, SuperType.LongHorizontal);
                                break;
                        }
                        break;
                    case SuperType.LongVertical:
                        switch (secondItemSuperType.SuperType)
                        {
                            case SuperType.LongHorizontal : case SuperType.LongVertical:
                                result = GetHorizontalAndVertical(firstItem, secondItem, SuperType.LongVertical);
                                break;
                        }
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Makes the second item perpendicular to changedType, which is the first item's line type.
        /// Two LongHorizontal items turn the second into LongVertical, while a LongHorizontal first
        /// and a LongVertical second are left as they are. The pair is returned as one Simple group
        /// centered on the first item.
        /// </summary>
        private CombinationsContainer GetHorizontalAndVertical(BaseItem firstItem, BaseItem secondItem, SuperType changedType)
        {
            CombinationInfo combinationInfo = new CombinationInfo();

            ISuperable secondSuperable = secondItem.GetSuperableProperty();

            switch (changedType)
            {
                case SuperType.LongHorizontal:
                    if (secondSuperable.SuperType == SuperType.LongHorizontal)
                        secondSuperable.SetSuperType(SuperType.LongVertical,
                            SuperTypeSetReason.ChangeInCombination);
                    break;
                case SuperType.LongVertical:
                    if (secondSuperable.SuperType == SuperType.LongVertical)
                        secondSuperable.SetSuperType(SuperType.LongHorizontal,
                            SuperTypeSetReason.ChangeInCombination);
                    break;
            }

            combinationInfo.Center = firstItem;
            combinationInfo.Items.Add(secondItem);
            var container = new CombinationsContainer();
            container.AddCombinationInfo(CombinationType.Simple, combinationInfo);

            return container;
        }

        /// <summary>
        /// Collects the two swapped items, then every other non-null item on the 9 by 9 board. It
        /// does not check blockers, colors or holes, and no center is set.
        /// </summary>
        private CombinationsContainer GetAllItemsForTwoSuperLong(BaseItem firstItem, BaseItem secondItem)
        {
            CombinationInfo combinationInfo = new CombinationInfo();

            combinationInfo.Items.Add(firstItem);
            combinationInfo.Items.Add(secondItem);

            for (int i = 0; i < 9; i++)
                for (int j = 0; j < 9; j++)
                {
                    if(_fieldModel.Cells[i, j].Item == null)
                        continue;
                    if (_fieldModel.Cells[i, j].Item == firstItem || _fieldModel.Cells[i, j].Item == secondItem)
                        continue;

                    combinationInfo.Items.Add(_fieldModel.Cells[i, j].Item);
                }

            var container = new CombinationsContainer();
            container.AddCombinationInfo(CombinationType.SwapTwoSuperLong, combinationInfo);

            return container;
        }

        /// <summary>
        /// Keeps items that can compose a combination, are not hidden under a blocker, can make a
        /// combination by color and have the given color. The group is added even when empty, which
        /// GetAllItemsSameColorAndChangeSuperType relies on when it indexes the first entry of this
        /// type.
        /// </summary>
        private CombinationsContainer GetAllItemsSameColor(BaseItem center, ItemColor color)
        {
            CombinationInfo combinationInfo = new CombinationInfo();
            combinationInfo.Center = center;

            for (int i = 0; i < 9; i++)
                for (int j = 0; j < 9; j++)
                {
                    var cell = _fieldModel.Cells[i, j];

                    if(cell.Item == null || !cell.Item.CanComposeCombination() || cell.IsUnderHidingBlocker())
                        continue;

                    var colorable = _fieldModel.Cells[i, j].Item.GetColorableProperty();
                    if (!colorable.CanMakeCombination)
                        continue;

                    if (colorable.Color == color)
                        combinationInfo.Items.Add(_fieldModel.Cells[i, j].Item);
                }

            var container = new CombinationsContainer();
            container.AddCombinationInfo(CombinationType.SwapSuperLongAndNotSuperLong, combinationInfo);
            return container;
        }

        private CombinationsContainer GetAllItemsSameColorAndChangeSuperType(BaseItem center, ItemColor color, SuperType superType)
        {
            var container = GetAllItemsSameColor(center, color);

            // Items under any blocker or without a super property keep their type. For a line
            // super type a new random direction is drawn for each item, so one group can mix
            // LongHorizontal and LongVertical. A Cross is given unchanged to every eligible item.
            foreach (var item in container.Combinations[CombinationType.SwapSuperLongAndNotSuperLong][0].Items)
            {
                if (_fieldModel.GetCell(item.Coords).IsUnderBlockers())
                    continue;
                var superable = item.GetSuperableProperty();
                if (superable == null)
                    continue;
                switch (superType)
                {
                    case SuperType.LongHorizontal : case SuperType.LongVertical:
                        superType = UnityEngine.Random.Range(0, 2) == 0 ? SuperType.LongHorizontal : SuperType.LongVertical;
                        break;
                }
                superable.SetSuperType(superType, SuperTypeSetReason.ChangeInCombination);
            }

            return container;
        }

        /// <summary>
        /// Only neighbors that are unblocked and still Simple are converted to the line type; items
        /// that are already super keep their type. The center is not in the 3 by 3 list, so its own
        /// type is untouched.
        /// </summary>
        private CombinationsContainer GetSquareAndChangeSuperType(BaseItem center, SuperType superType)
        {
            var listItems = GetSquare(center);

            CombinationInfo combinationInfo = new CombinationInfo();
            combinationInfo.Center = center;
            combinationInfo.Items = listItems;

            foreach (var itemInCombination in listItems)
            {
                if (_fieldModel.GetCell(itemInCombination.Coords).IsUnderBlockers())
                    continue;
                var superable = itemInCombination.GetSuperableProperty();
                if (superable != null)
                    if (superable.SuperType == SuperType.Simple)
                        superable.SetSuperType(superType, SuperTypeSetReason.ChangeInCombination);
            }

            var container = new CombinationsContainer();
            container.AddCombinationInfo(CombinationType.Simple, combinationInfo);
            return container;
        }

        /// <summary>
        /// Merges the neighborhoods of both crosses, dropping from the second list any item already
        /// in the first, and returns them as one Simple group centered on the first item.
        /// </summary>
        private CombinationsContainer GetDoubleSquare(BaseItem firstItem, BaseItem secondItem)
        {
            CombinationInfo combinationInfo = new CombinationInfo();

            var firstItems = GetSquare(firstItem);
            var secondItems = GetSquare(secondItem);
            secondItems.RemoveAll(c => firstItems.Contains(c));
            firstItems.AddRange(secondItems);

            combinationInfo.Center = firstItem;
            combinationInfo.Items = firstItems;

            var container = new CombinationsContainer();
            container.AddCombinationInfo(CombinationType.Simple, combinationInfo);
            return container;
        }

        /// <summary>
        /// Returns up to eight neighbors around the item. Each index is checked separately with
        /// IsCorrectCoord, so an item at 0,0 yields at most three. Empty cells, holes and the item
        /// itself are left out.
        /// </summary>
        private List<BaseItem> GetSquare(BaseItem item)
        {
            var result = new List<BaseItem>();
            for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
            {
                if(!_fieldModel.IsCorrectCoord(i))
                    continue;

                for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
                {
                    if(!_fieldModel.IsCorrectCoord(j))
                        continue;

                    var secondItem = _fieldModel.Cells[i, j].Item;
                    if (secondItem == null || _fieldModel.Cells[i, j].IsAnyHole() || secondItem == item)
                        continue;

                    result.Add(secondItem);
                }
            }
            return result;
        }

        /// <summary>
        /// Turns raw runs into typed groups. Each unchecked horizontal run that meets a vertical
        /// run becomes a Cross, together with every other horizontal run crossing that vertical.
        /// The verticals used are removed from verticalCombinations so the second loop does not
        /// report them again. Remaining runs are classed by length: three is Simple, four is a line
        /// type unless its items cannot be destroyed, and five or more is SuperLong.
        /// </summary>
        private CombinationsContainer FindFiguresInCombinations(List<List<BaseItem>> horizontalCombinations, List<List<BaseItem>> verticalCombinations)
        {
            CombinationsContainer container = new CombinationsContainer();
            List<List<BaseItem>> checkedHorizontalLists = new List<List<BaseItem>>();
            List<List<BaseItem>> toRemoveLists = new List<List<BaseItem>>();

            foreach (var combination in horizontalCombinations)
            {
                if(checkedHorizontalLists.Contains(combination))
                    continue;

                toRemoveLists.Clear();
                bool isCross = false;
                BaseItem center = null;

                foreach (var item in combination)
                {
                    // A horizontal run becomes a cross at the first item it shares with a vertical
                    // run. Every horizontal run touching that vertical joins the cross and is marked
                    // checked, so a second horizontal run through the same vertical is not reported
                    // again on its own; five-item runs join no cross.
                    var crossingVerticals = verticalCombinations.FindAll(c => c.Contains(item));
                    foreach (var verticalCombination in crossingVerticals)
                    {
                        foreach (var vItem in verticalCombination)
                        {
                            var crossingHorizontals = horizontalCombinations.FindAll(c => c.Contains(vItem));
                            foreach (var horizontalCombination in crossingHorizontals)
                            {
                                // The current run is itself among the horizontals found through
                                // its own vertical, so it is marked checked here too. Nothing is
                                // marked when either run has five items.
                                if (combination.Count != 5 && horizontalCombination.Count != 5 && !checkedHorizontalLists.Contains(horizontalCombination))
                                {
                                    checkedHorizontalLists.Add(horizontalCombination);
                                    toRemoveLists.Add(horizontalCombination);
                                }
                            }
                        }

                        // A five-item run never becomes a cross; the vertical it meets stays in
                        // the list and is reported separately later.
                        if (combination.Count == 5)
                            continue;

                        // The break only leaves the vertical loop. A later item of the run that
                        // lies on another vertical reassigns center, so the center ends as the
                        // last such item in run order.
                        isCross = true;
                        center = item;
                        if (!toRemoveLists.Contains(verticalCombination))
                            toRemoveLists.Add(verticalCombination);
                        break;
                    }
                }

                // Only vertical lists can match here, because the horizontal lists in
                // toRemoveLists were never in verticalCombinations.
                verticalCombinations.RemoveAll(c => toRemoveLists.Contains(c));

                if (isCross)
                {
                    CombinationInfo crossCombinationInfo = new CombinationInfo();
                    crossCombinationInfo.Center = center;

                    // Items are gathered from the run and every merged list, skipping the center
                    // and any item already added, so a shared crossing item appears only once.
                    var itemsToAdd = combination.FindAll(c => c != center && !crossCombinationInfo.Items.Contains(c));
                    crossCombinationInfo.Items.AddRange(itemsToAdd);
                    foreach (var removedList in toRemoveLists)
                    {
                        itemsToAdd = removedList.FindAll(c => c != center && !crossCombinationInfo.Items.Contains(c));
                        crossCombinationInfo.Items.AddRange(itemsToAdd);
                    }

                    // When the center has no super property or is already super, each unblocked
                    // Simple item in turn swaps places with the current center. The loop does not
                    // stop early, so the final center is the last such item in list order, and the
                    // replaced centers stay in Items.
                    var centerSuperable = crossCombinationInfo.Center.GetSuperableProperty();
                    if (centerSuperable == null || centerSuperable.SuperType != SuperType.Simple)
                    {
                        for (int i = 0; i < crossCombinationInfo.Items.Count; i++)
                        {
                            var crossItem = crossCombinationInfo.Items[i];
                            if (_fieldModel.GetCell(crossItem.Coords).IsUnderBlockers())
                                continue;

                            var superable = crossItem.GetSuperableProperty();
                            if (superable != null && superable.SuperType == SuperType.Simple)
                            {
                                crossCombinationInfo.Items[i] = crossCombinationInfo.Center;
                                crossCombinationInfo.Center = crossItem;
                            }
                        }
                    }

                    container.AddCombinationInfo(CombinationType.Cross, crossCombinationInfo);
                }
                else if (combination.Count < 4)
                {
                    AddItemsToContainer(combination, container, CombinationType.Simple);
                }
                else if (combination.Count < 5)
                {
                    // A four-item run stays Simple when exactly three of its items, or all of
                    // them, cannot be destroyed. Otherwise a horizontal four becomes LongVertical;
                    // in the loop below, a vertical four becomes LongHorizontal.
                    if (CouldntThreeOfFourItemsBeDestroyed(combination) || CouldntAllItemsBeDestroyed(combination))
                        AddItemsToContainer(combination, container, CombinationType.Simple);
                    else
                        AddItemsToContainer(combination, container, CombinationType.LongVertical);
                }
                else
                {
                    AddItemsToContainer(combination, container, CombinationType.SuperLong);
                }
            }

            // Only verticals that were not merged into a cross remain at this point.
            foreach (var verticalCombination in verticalCombinations)
            {
                if (verticalCombination.Count < 4)
                {
                    AddItemsToContainer(verticalCombination, container, CombinationType.Simple);
                }
                else if (verticalCombination.Count < 5)
                {
                    if (CouldntThreeOfFourItemsBeDestroyed(verticalCombination) || CouldntAllItemsBeDestroyed(verticalCombination))
                        AddItemsToContainer(verticalCombination, container, CombinationType.Simple);
                    else
                        AddItemsToContainer(verticalCombination, container, CombinationType.LongHorizontal);
                }
                else
                {
                    AddItemsToContainer(verticalCombination, container, CombinationType.SuperLong);
                }
            }

            return container;
        }

        /// <summary>
        /// The center is the first swap item if it is in the run, then the second, else the middle
        /// item at index Count / 2, for example index 1 of three or index 2 of four. If that center
        /// has no super property, is under a blocker or is already super, the first unblocked
        /// Simple item takes over; if there is none, the center is kept. A center that is still
        /// super turns the group into Simple, whatever combinationType was passed in.
        /// </summary>
        private void AddItemsToContainer(List<BaseItem> items, CombinationsContainer container, CombinationType combinationType)
        {
            BaseItem center = null;
            CombinationInfo combinationInfo = new CombinationInfo();

            center = items.FirstOrDefault(c => c == _firstSwapItem);
            if (center == null)
                center = items.FirstOrDefault(c => c == _secondSwapItem);
            if (center == null)
                center = items[items.Count / 2];

            var centerSuperable = center.GetSuperableProperty();
            if (centerSuperable == null || _fieldModel.GetCell(center.Coords).IsUnderBlockers() || centerSuperable.SuperType != SuperType.Simple)
            {
                foreach (var item in items)
                {
                    if (_fieldModel.GetCell(item.Coords).IsUnderBlockers())
                        continue;

                    var superable = item.GetSuperableProperty();
                    if (superable != null && superable.SuperType == SuperType.Simple)
                    {
                        center = item;
                        break;
                    }
                }
            }

            combinationInfo.Center = center;
            var otherItems = items.FindAll(c => c != center);
            combinationInfo.Items.AddRange(otherItems);

            bool isCenterSuper = false;
            var finalCenterSuperable = center.GetSuperableProperty();
            if (finalCenterSuperable != null && finalCenterSuperable.SuperType != SuperType.Simple)
                isCenterSuper = true;

            if (isCenterSuper)
                container.AddCombinationInfo(CombinationType.Simple, combinationInfo);
            else
                container.AddCombinationInfo(combinationType, combinationInfo);
        }

        /// <summary>
        /// Builds every same-color run of three or more along each of the 9 lines. An empty cell, a
        /// cell hidden under a blocker, an item that cannot compose or color-match, or an ignored
        /// item ends the current run and resets the remembered color. For example, colors R R R G G
        /// flush R R R when the first G arrives, and the two Gs are dropped at the end of the line.
        /// </summary>
        private List<List<BaseItem>> FindInLineItems(CombinationDirectionType direction)
        {
            List<List<BaseItem>> combinations = new List<List<BaseItem>>();

            Field.Cell cell;
            BaseItem item;
            IColorable colorable;
            ItemColor prevItemColor = ItemColor.None;
            for (int i = 0; i < 9; i++)
            {
                var line = new List<BaseItem>();
                for (int j = 0; j < 9; j++)
                {
                    switch (direction)
                    {
                        case CombinationDirectionType.Horizontal:
                            // Horizontal keeps the line index second and walks the first index.
                            cell = _fieldModel.Cells[j, i];
                            break;
                        default:
                            cell = _fieldModel.Cells[i, j];
                            break;
                    }
                    item = cell.Item;
                    if (item == null || cell.IsUnderHidingBlocker() || !item.CanComposeCombination() || !item.GetColorableProperty().CanMakeCombination || IsItemIgnored(item))
                    {
                        TryToAddCombinationToCommonListAndClear(line, combinations);
                        prevItemColor = ItemColor.None;
                        continue;
                    }

                    colorable = item.GetColorableProperty();

                    if (colorable.Color != prevItemColor)
                    {
                        TryToAddCombinationToCommonListAndClear(line, combinations);
                        prevItemColor = colorable.Color;
                    }

                    line.Add(item);
                }
                // Flushing at the end of each line keeps a run from continuing into the next line.
                TryToAddCombinationToCommonListAndClear(line, combinations);
                prevItemColor = ItemColor.None;
            }

            return combinations;
        }

        /// <summary>
        /// Runs shorter than three are discarded. The list is copied because the caller reuses and
        /// clears the same line buffer. A kept run whose items are all undestroyable is still
        /// returned by this scan, but its items go to the ignore list for later scans.
        /// </summary>
        private void TryToAddCombinationToCommonListAndClear(List<BaseItem> combination, List<List<BaseItem>> combinations)
        {
            if (combination.Count >= 3)
            {
                combinations.Add(combination.ToList());
                AddItemsToIgnoreIfAllCantBeDestroyed(combination);
            }
            combination.Clear();
        }

        // Если комбинация не может уничтожиться, то забиваем ее элементы в игнор, чтобы не ловить от них комбинацию
        private void AddItemsToIgnoreIfAllCantBeDestroyed(List<BaseItem> combination)
        {
            if(CouldntAllItemsBeDestroyed(combination))
                _ignoredItems.AddRange(combination);
        }

        /// <summary>
        /// True only for a run of exactly four in which exactly three items have a colorable
        /// property that cannot be destroyed. Four such items give false here and are caught by
        /// CouldntAllItemsBeDestroyed instead.
        /// </summary>
        private bool CouldntThreeOfFourItemsBeDestroyed(List<BaseItem> combination)
        {
            if(combination.Count != 4)
                return false;
            int countOfItemsCouldntBeDestroyed = 0;
            foreach (var item in combination)
            {
                var colorable = item.GetColorableProperty();
                if(colorable != null  && !colorable.CanBeDestroyedInCombination)
                    countOfItemsCouldntBeDestroyed++;
            }

            return countOfItemsCouldntBeDestroyed == 3;
        }

        // Если все элементы комбинации не могут быть уничтожены
        private bool CouldntAllItemsBeDestroyed(List<BaseItem> combination)
        {
            // Stays true unless some item has a colorable property that can be destroyed, so an
            // empty list, or items without that property, count as undestroyable.
            bool result = true;
            foreach (var item in combination)
            {
                var colorable = item.GetColorableProperty();
                if (colorable != null && colorable.CanBeDestroyedInCombination)
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Linear search over the ignore list, run once for each scanned cell that passes the
        /// earlier checks.
        /// </summary>
        private bool IsItemIgnored(BaseItem item)
        {
            return _ignoredItems.Contains(item);
        }

		#region Post Win 

        /// <summary>
        /// Unlike the swap rules, this scan uses the array's own dimensions rather than 9. Empty
        /// cells and items under blockers are skipped, and any item whose super type is not Simple
        /// is collected.
        /// </summary>
        private CombinationInfo GetAllSuperItems()
        {
            var combinationInfo = new CombinationInfo();
            List<BaseItem> items = new List<BaseItem>();

            Field.Cell cell;
            var cells = _fieldModel.Cells;

            var cellsSize1 = cells.GetLength(0);
            var cellsSize2 = cells.GetLength(1);
            for (int i = 0; i < cellsSize1; i++)
            {
                for (int j = 0; j < cellsSize2; j++)
                {
                    cell = cells[i, j];
                    if(cell.Item == null)
                        continue;
                    if(cell.IsUnderBlockers())
                        continue;
                    var superItemProperty = cell.Item.GetSuperableProperty();
                    if(superItemProperty != null)
                        if (superItemProperty.SuperType != SuperType.Simple)
                            items.Add(cell.Item);
                }
            }

            combinationInfo.Items = items;
            
            return combinationInfo;
        }

		#endregion
    }
}
