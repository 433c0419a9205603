/*
 * Finds match combinations on the field and groups them in a CombinationsContainer by
 * CombinationType. After a swap, FindCombinationsAfterSwap first tries pairings of two super items
 * in both orders. If neither order matches, it scans every line for runs of three or more
 * same-colored items, and FindFiguresInCombinations merges crossing runs into crosses and grades
 * the rest by length. The swapped pair is kept in fields so AddItemsToContainer can prefer those
 * items as centers. Runs whose items cannot be destroyed go into an ignore list that later scans
 * skip until ClearIgnoredItems runs, and several super pairings change items' super types while
 * collecting them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CombinationsController : ICombinationsController
{
    private readonly Field _field;
    /// <summary>
    /// Set by FindCombinationsAfterSwap and read by AddItemsToContainer to choose a run's center;
    /// nothing in this class clears them, so a later FindCombinations call still prefers the last
    /// swapped pair.
    /// </summary>
    private BaseItem _firstSwapItem;
    private BaseItem _secondSwapItem;
    private enum CombinationDirectionType
    {
        Horizontal,
        Vertical
    }

    /// <summary>
    /// Items from runs in which no member can be destroyed in a combination; FindInLineItems treats
    /// them like empty cells, so they break runs. The list only grows until ClearIgnoredItems is
    /// called.
    /// </summary>
    private List<BaseItem> _ignoredItems = new List<BaseItem>();

    public CombinationsController(Field field)
    {
        _field = field;
    }

    /// <summary>
    /// Super pairings win over plain runs: the plain scan runs only when both orders of
    /// FindSuperCombinations return null, which happens when either item has no superable property
    /// or the pair of types has no case.
    /// </summary>
    public CombinationsContainer FindCombinationsAfterSwap(BaseItem firstItem, BaseItem secondItem)
    {
        _firstSwapItem = firstItem;
        _secondSwapItem = secondItem;

        CombinationsContainer combinations = null;
        combinations = FindSuperCombinations(firstItem, secondItem);
        if (combinations == null)
        {
            // The pairing switch looks at the first item's type, so the reversed call catches
            // pairs handled only one way round; e.g. LongHorizontal swapped with Cross gets null
            // first, since the line case handles only line partners, and the square around the
            // cross on the second try.
            combinations = FindSuperCombinations(secondItem, firstItem);
        }

        if (combinations == null)
        {
            combinations = FindCombinations();
        }

        return combinations;
    }

    /// <summary>
    /// Horizontal runs are collected before vertical ones, so items the horizontal pass adds to the
    /// ignore list already break vertical runs in the same call.
    /// </summary>
    public CombinationsContainer FindCombinations()
    {
        List<List<BaseItem>> horizontalCombinations = FindInLineItems(CombinationDirectionType.Horizontal);
        List<List<BaseItem>> verticalCombinations = FindInLineItems(CombinationDirectionType.Vertical);

        return FindFiguresInCombinations(horizontalCombinations, verticalCombinations);
    }

    /// <summary>
    /// Gathers every super item that is not under blockers into one PostWin combination; when there
    /// is none the container comes back empty rather than null.
    /// </summary>
    public CombinationsContainer FindSuperItems()
    {
        CombinationsContainer container = new CombinationsContainer();
        CombinationInfo combination = GetAllSuperItems();
        if (combination.Items.Count > 0)
        {
            container.AddCombinationInfo(CombinationType.PostWin, GetAllSuperItems());
        }

        return container;
    }

    /// <summary>
    /// Dispatches on the first item's super type and then on the second's; a pair with no matching
    /// case leaves the result null. Two SuperLong items are tested before the switch because they
    /// take the whole field.
    /// </summary>
    private CombinationsContainer FindSuperCombinations(BaseItem firstItem, BaseItem secondItem)
    {
        CombinationsContainer combinations = null;

        ISuperable firstSuperableProperty = firstItem.GetSuperableProperty();
        ISuperable secondSuperableProperty = secondItem.GetSuperableProperty();

        if (firstSuperableProperty == null || secondSuperableProperty == null)
        {
            return null;
        }

        if (firstSuperableProperty.SuperType == SuperType.SuperLong && secondSuperableProperty.SuperType == SuperType.SuperLong)
        {
            combinations = GetAllItemsForTwoSuperLong(firstItem, secondItem);
        }
        else
        {
            switch (firstSuperableProperty.SuperType)
            {
                case SuperType.SuperLong:
                    IColorable secondColorableProperty = secondItem.GetColorableProperty();
                    switch (secondSuperableProperty.SuperType)
                    {
                        case SuperType.Simple:
                            // A SuperLong swapped with a plain item takes every usable item of
                            // that item's color, with the SuperLong as center.
                            combinations = GetAllItemsSameColor(firstItem, secondColorableProperty.Color);
                            break;
                        case SuperType.LongHorizontal:
                        case SuperType.LongVertical:
                        case SuperType.Cross:
                            // Same color set as with a plain item, but each collected item also
                            // gets the partner's line or cross type.
                            combinations = GetAllItemsSameColorAndChangeSuperType(firstItem, secondColorableProperty.Color,
                                secondSuperableProperty.SuperType);
                            break;
                    }
                    break;
                case SuperType.Cross:
                    switch (secondSuperableProperty.SuperType)
                    {
                        case SuperType.Cross:
                            // Two crosses take the union of the 3x3 squares around both.
                            combinations = GetDoubleSquare(firstItem, secondItem);
                            break;
                        case SuperType.LongHorizontal:
                            // A cross with a line piece takes the square around the cross and
                            // turns its Simple items into that line type.
                            combinations = GetSquareAndChangeSuperType(firstItem, SuperType.LongHorizontal);
                            break;
                        case SuperType.LongVertical:
                            combinations = GetSquareAndChangeSuperType(firstItem, SuperType.LongVertical);
                            break;
                    }
                    break;
                case SuperType.LongHorizontal:
                case SuperType.LongVertical:
                    switch (secondSuperableProperty.SuperType)
                    {
                        case SuperType.LongHorizontal:
                        case SuperType.LongVertical:
                            // The first item's type is passed so GetHorizontalAndVertical can turn
                            // the second item into the other direction.
                            combinations = GetHorizontalAndVertical(firstItem, secondItem, firstSuperableProperty.SuperType);
                            break;
                    }
                    break;
            }
        }

        return combinations;
    }

    /// <summary>
    /// Makes the pair one horizontal and one vertical: the property read here belongs to secondItem
    /// and is flipped only if it points the same way as changedType. E.g. LongVertical with
    /// LongVertical turns the second into LongHorizontal, while LongVertical with LongHorizontal is
    /// left alone. The result is a Simple combination centered on the first item.
    /// </summary>
    private CombinationsContainer GetHorizontalAndVertical(BaseItem firstItem, BaseItem secondItem, SuperType changedType)
    {
        CombinationInfo combination = new CombinationInfo();
        ISuperable firstSuperableProperty = secondItem.GetSuperableProperty();

        switch (changedType)
        {
            case SuperType.LongHorizontal:
                if (firstSuperableProperty.SuperType == SuperType.LongHorizontal)
                {
                    firstSuperableProperty.SetSuperType(SuperType.LongVertical, SuperTypeSetReason.ChangeInCombination);
                }
                break;
            case SuperType.LongVertical:
                if (firstSuperableProperty.SuperType == SuperType.LongVertical)
                {
                    firstSuperableProperty.SetSuperType(SuperType.LongHorizontal, SuperTypeSetReason.ChangeInCombination);
                }
                break;
        }

        combination.Center = firstItem;
        combination.Items.Add(secondItem);

        CombinationsContainer combinations = new CombinationsContainer();
        combinations.AddCombinationInfo(CombinationType.Simple, combination);

        return combinations;
    }

    /// <summary>
    /// Collects the two swapped items first, then every other item on the field with no color,
    /// blocker or composability filter, as one SwapTwoSuperLong combination.
    /// </summary>
    private CombinationsContainer GetAllItemsForTwoSuperLong(BaseItem firstItem, BaseItem secondItem)
    {
        CombinationInfo combination = new CombinationInfo();
        combination.Items.Add(firstItem);
        combination.Items.Add(secondItem);

        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                if (_field.Cells[i, j].Item == null)
                {
                    continue;
                }

                if (_field.Cells[i, j].Item == firstItem || _field.Cells[i, j].Item == secondItem)
                {
                    continue;
                }

                combination.Items.Add(_field.Cells[i,j].Item);
            }
        }

        CombinationsContainer combinations = new CombinationsContainer();
        combinations.AddCombinationInfo(CombinationType.SwapTwoSuperLong, combination);

        return combinations;
    }

    /// <summary>
    /// Scans every cell and keeps items of the given color that can compose a combination and are
    /// not under a hiding blocker; items under other blockers are kept. The result holds exactly
    /// one combination, under SwapSuperLongAndNotSuperLong.
    /// </summary>
    private CombinationsContainer GetAllItemsSameColor(BaseItem center, ItemColor color)
    {
        CombinationInfo combination = new CombinationInfo();
        combination.Center = center;

        for (int i = 0; i < 9; i++)
        {
            for (int j = 0; j < 9; j++)
            {
                Cell cell = _field.Cells[i, j];

                if (cell.Item == null || !cell.Item.CanComposeCombination() || cell.IsUnderHidingBlocker())
                {
                    continue;
                }

                IColorable colorable = _field.Cells[i, j].Item.GetColorableProperty();
                if (colorable.Color == color)
                {
                    combination.Items.Add(_field.Cells[i, j].Item);
                }
            }
        }

        CombinationsContainer combinations = new CombinationsContainer();
        combinations.AddCombinationInfo(CombinationType.SwapSuperLongAndNotSuperLong, combination);

        return combinations;
    }

    private CombinationsContainer GetAllItemsSameColorAndChangeSuperType(BaseItem center, ItemColor color, SuperType superType)
    {
        CombinationsContainer combinations = GetAllItemsSameColor(center, color);

        // Index 0 is valid because GetAllItemsSameColor adds exactly one combination under this
        // type to a new container.
        List<BaseItem> items = combinations.Combinations[CombinationType.SwapSuperLongAndNotSuperLong][0].Items;
        foreach (BaseItem item in items)
        {
            // Blocked items stay in the combination but keep their type; any other superable item
            // is overwritten, whatever its current type.
            if (_field.GetCell(item.Coords).IsUnderBlockers())
            {
                continue;
            }

            ISuperable superableProperty = item.GetSuperableProperty();
            if (superableProperty == null)
            {
                continue;
            }

            superableProperty.SetSuperType(superType, SuperTypeSetReason.ChangeInCombination);
        }

        return combinations;
    }

    /// <summary>
    /// Unlike the color case, only Simple items get the new type; items under blockers or already
    /// super stay in the combination unchanged.
    /// </summary>
    private CombinationsContainer GetSquareAndChangeSuperType(BaseItem center, SuperType superType)
    {
        List<BaseItem> items = GetSquare(center);

        CombinationInfo combination = new CombinationInfo();
        combination.Center = center;
        combination.Items = items;

        foreach (BaseItem item in items)
        {
            if (_field.GetCell(item.Coords).IsUnderBlockers())
            {
                continue;
            }

            ISuperable superableProperty = item.GetSuperableProperty();
            if (superableProperty != null && superableProperty.SuperType == SuperType.Simple)
            {
                superableProperty.SetSuperType(superType, SuperTypeSetReason.ChangeInCombination);
            }
        }

        CombinationsContainer combinations = new CombinationsContainer();
        combinations.AddCombinationInfo(CombinationType.Simple, combination);

        return combinations;
    }

    /// <summary>
    /// Joins both squares, dropping from the second the items already in the first. For adjacent
    /// crosses at (4,4) and (4,5), the first square already holds the second cross. The second
    /// square brings back the first cross, which its own square leaves out, so firstItem ends up as
    /// both center and member.
    /// </summary>
    private CombinationsContainer GetDoubleSquare(BaseItem firstItem, BaseItem secondItem)
    {
        CombinationInfo combination = new CombinationInfo();

        List<BaseItem> items = GetSquare(firstItem);
        List<BaseItem> squareItems = GetSquare(secondItem);
        squareItems.RemoveAll(c => items.Contains(c));
        items.AddRange(squareItems);

        combination.Center = firstItem;
        combination.Items = items;

        CombinationsContainer combinations = new CombinationsContainer();
        combinations.AddCombinationInfo(CombinationType.Simple, combination);
        return combinations;
    }

    /// <summary>
    /// Returns up to eight neighbors in the 3x3 square around item, clipped at the field edge by
    /// IsCorrectCoord, so a corner item gives at most three. An empty cell contributes its
    /// Substrate if it has one; an occupied hole cell and the item itself are skipped.
    /// </summary>
    private List<BaseItem> GetSquare(BaseItem item)
    {
        List<BaseItem> itemList = new List<BaseItem>();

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

                BaseItem itemInSquare = _field.Cells[i, j].Item;
                if (itemInSquare == null)
                {
                    BaseItem subItem = _field.Cells[i, j].Substrate;
                    if (subItem != null)
                    {
                        itemList.Add(subItem);
                    }
                }
                else
                {
                    if (_field.Cells[i, j].IsAnyHole())
                    {
                        continue;
                    }

                    if (itemInSquare == item)
                    {
                        continue;
                    }

                    itemList.Add(itemInSquare);
                }
            }
        }

        return itemList;
    }

    /// <summary>
    /// For each horizontal run, looks for vertical runs that share an item; those verticals, and
    /// any other horizontal runs touching them, form one Cross. Horizontal runs of five join no
    /// cross, and verticals they touch stay to be graded on their own. Verticals used in crosses
    /// are removed from the passed-in list. The remaining runs are graded by length: three is
    /// Simple, four is a line type, and five or more is SuperLong.
    /// </summary>
    private CombinationsContainer FindFiguresInCombinations(List<List<BaseItem>> horizontalCombinations, List<List<BaseItem>> verticalCombinations)
    {
        CombinationsContainer combinations = new CombinationsContainer();

        // Horizontal runs already absorbed into a cross; the outer loop skips them.
        List<List<BaseItem>> checkedLists = new List<List<BaseItem>>();
        // Runs absorbed into the current horizontal run's cross, both vertical and horizontal; it
        // is cleared for every new run. hList itself also lands here when it is reached back
        // through a vertical.
        List<List<BaseItem>> toRemoveLists = new List<List<BaseItem>>();

        foreach (List<BaseItem> hList in horizontalCombinations)
        {
            if (checkedLists.Contains(hList))
            {
                continue;
            }

            bool hasCross = false;
            BaseItem center = null;
            toRemoveLists.Clear();

            foreach (BaseItem item in hList)
            {
                // Contains compares item references, so a vertical run crosses this one only where
                // both hold the same item object.
                List<List<BaseItem>> potentialVCrosses = verticalCombinations.FindAll(c => c.Contains(item));

                foreach (List<BaseItem> vList in potentialVCrosses)
                {
                    foreach (BaseItem vItem in vList)
                    {
                        List<List<BaseItem>> potentialHCrosses = horizontalCombinations.FindAll(c => c.Contains(vItem));
                        foreach (List<BaseItem> p in potentialHCrosses)
                        {
                            if (hList.Count == 5 || p.Count == 5 || checkedLists.Contains(p))
                            {
                                continue;
                            }

                            // All horizontal lines reached through this vertical line join this
                            // cross and are marked checked, so one cross is built only once;
                            // five-long lines join no cross.
                            checkedLists.Add(p);
                            toRemoveLists.Add(p);
                        }
                    }

                    // A five-long run forms no cross, so the vertical is not taken and is graded
                    // later on its own.
                    if (hList.Count == 5)
                    {
                        continue;
                    }

                    hasCross = true;
                    // The break keeps one vertical per item, but the loop goes on over hList's
                    // other items, so with several crossings the center ends as the last crossing
                    // item.
                    center = item;

                    if (!toRemoveLists.Contains(vList))
                    {
                        toRemoveLists.Add(vList);
                    }
                    break;
                }
            }

            // Only vertical lists can match here; absorbed horizontal lists stay in
            // horizontalCombinations and are skipped through checkedLists.
            verticalCombinations.RemoveAll(c => toRemoveLists.Contains(c));

            if (hasCross)
            {
                CombinationInfo crossCombinationInfo = new CombinationInfo();
                crossCombinationInfo.Center = center;

                List<BaseItem> items = hList.FindAll(c =>
                    c != center &&
                    !crossCombinationInfo.Items.Contains(c));
                crossCombinationInfo.Items.AddRange(items);

                foreach (List<BaseItem> list in toRemoveLists)
                {
                    // Crossing runs share items, so members already taken are filtered out to keep
                    // each item once.
                    items =
                        list.FindAll(c => c != center && !crossCombinationInfo.Items.Contains(c));
                    crossCombinationInfo.Items.AddRange(items);
                }

                // When the center is not a Simple superable item, every unblocked Simple member is
                // swapped into the center in turn, with no break. With members [A, B], a
                // non-simple center C and A, B both Simple, A becomes center and C takes its slot,
                // then B becomes center and A takes its slot. The last such member wins, and the
                // old center stays in Items.
                ISuperable superableProperty = crossCombinationInfo.Center.GetSuperableProperty();
                if (superableProperty == null || superableProperty.SuperType != SuperType.Simple)
                {
                    for (int i = 0; i < crossCombinationInfo.Items.Count; i++)
                    {
                        BaseItem item = crossCombinationInfo.Items[i];
                        if (_field.GetCell(item.Coords).IsUnderBlockers())
                        {
                            continue;
                        }

                        ISuperable itemSuperableProperty = item.GetSuperableProperty();
                        if (itemSuperableProperty != null && itemSuperableProperty.SuperType == SuperType.Simple)
                        {
                            crossCombinationInfo.Items[i] = crossCombinationInfo.Center;
                            crossCombinationInfo.Center = item;
                        }
                    }
                }

                combinations.AddCombinationInfo(CombinationType.Cross, crossCombinationInfo);
            }
            else if (hList.Count < 4)
            {
                // Three in a row with no cross is a Simple combination.
                AddItemsToContainer(hList, combinations, CombinationType.Simple);
            }
            else if (hList.Count < 5)
            {
                // Exactly three non-destroyable members out of four downgrade the run to Simple;
                // four out of four do not.
                if (AreThreeOfFourItemsCantBeDestroyed(hList))
                {
                    AddItemsToContainer(hList, combinations, CombinationType.Simple);
                }
                else
                {
                    // A four-long horizontal run is graded LongVertical, while a four-long
                    // vertical run below is graded LongHorizontal.
                    AddItemsToContainer(hList, combinations, CombinationType.LongVertical);
                }

            }
            else
            {
                // Runs of five or more, up to a full line of nine, are SuperLong.
                AddItemsToContainer(hList, combinations, CombinationType.SuperLong);
            }
        }

        // Verticals still here joined no cross and are graded by the same length rules.
        foreach (List<BaseItem> vList in verticalCombinations)
        {
            if (vList.Count < 4)
            {
                AddItemsToContainer(vList, combinations, CombinationType.Simple);
            }
            else if (vList.Count < 5)
            {
                if (AreThreeOfFourItemsCantBeDestroyed(vList))
                {
                    AddItemsToContainer(vList, combinations, CombinationType.Simple);
                }
                else
                {
                    AddItemsToContainer(vList, combinations, CombinationType.LongHorizontal);
                }
            }
            else
            {
                AddItemsToContainer(vList, combinations, CombinationType.SuperLong);
            }
        }

        return combinations;
    }

    /// <summary>
    /// Picks the center in this order: the first swapped item, the second swapped item, then the
    /// middle item at Count/2 (index 1 of 3, index 2 of 4 or 5). If that center has no superable
    /// property, is under blockers or is already super, the first unblocked Simple member replaces
    /// it. If there is no such member, the center stays as it was.
    /// </summary>
    private void AddItemsToContainer(List<BaseItem> items, CombinationsContainer container, CombinationType combinationType)
    {
        BaseItem center = null;
        CombinationInfo combination = new CombinationInfo();

        center = items.FirstOrDefault(c => c == _firstSwapItem);
        if (center == null)
        {
            center = items.FirstOrDefault(c => c == _secondSwapItem);
        }

        if (center == null)
        {
            center = items[items.Count / 2];
        }

        ISuperable superableProperty = center.GetSuperableProperty();
        if (superableProperty == null ||
            _field.GetCell(center.Coords).IsUnderBlockers() ||
            (superableProperty != null && superableProperty.SuperType != SuperType.Simple))
        {
            foreach (BaseItem item in items)
            {
                if (_field.GetCell(item.Coords).IsUnderBlockers())
                {
                    continue;
                }

                ISuperable itemSuperableProperty = item.GetSuperableProperty();
                if (itemSuperableProperty != null && itemSuperableProperty.SuperType == SuperType.Simple)
                {
                    center = item;
                    break;
                }
            }
        }

        combination.Center = center;

        // Removing the center by reference leaves the other members as the combination's items.
        List<BaseItem> listItems = items.FindAll(c => c != center);

        combination.Items.AddRange(listItems);

        bool useSimpleRules = false;
        ISuperable superable = center.GetSuperableProperty();
        // A center that still carries a super type downgrades the combination to Simple; a center
        // with no superable property keeps the requested type.
        if (superable != null && superable.SuperType != SuperType.Simple)
        {
            useSimpleRules = true;
        }

        if (useSimpleRules)
        {
            container.AddCombinationInfo(CombinationType.Simple, combination);
        }
        else
        {
            container.AddCombinationInfo(combinationType, combination);
        }
    }

    /// <summary>
    /// Walks each of the nine lines cell by cell, collecting runs of equal color. For Horizontal
    /// the first index changes along the line and the second stays fixed; Vertical is the reverse.
    /// </summary>
    private List<List<BaseItem>> FindInLineItems(CombinationDirectionType direction)
    {
        List<List<BaseItem>> combinations = new List<List<BaseItem>>();

        ItemColor tekColor = ItemColor.None;
        for (int k = 0; k < 9; k++)
        {
            List<BaseItem> combination = new List<BaseItem>();
            for (int l = 0; l < 9; l++)
            {
                Cell cell;
                switch (direction)
                {
                    case CombinationDirectionType.Horizontal:
                        cell = _field.Cells[l, k];
                        break;
                    default:
                        cell = _field.Cells[k, l];
                        break;
                }

                BaseItem item = cell.Item;

                // Any unusable cell ends the current run and resets the color, so the next usable
                // cell starts fresh.
                if (item == null ||
                    cell.IsUnderHidingBlocker() ||
                    !item.CanComposeCombination() ||
                    !item.GetColorableProperty().CanMakeCombination ||
                    IsItemIgnored(item))
                {
                    TryToAddCombinationToCommonListAndClear(combination, combinations);
                    tekColor = ItemColor.None;
                    continue;
                }

                IColorable itemColor = item.GetColorableProperty();
                // A color change flushes the previous run: with R R G G G, the two Rs are dropped
                // at the first G and the three Gs are kept at the line's end.
                if (itemColor.Color != tekColor)
                {
                    TryToAddCombinationToCommonListAndClear(combination, combinations);
                    tekColor = itemColor.Color;
                }

                combination.Add(item);
            }

            // Runs that reach the end of the line are flushed here; the color is reset so no run
            // carries into the next line.
            TryToAddCombinationToCommonListAndClear(combination, combinations);
            tekColor = ItemColor.None;
        }

        return combinations;
    }

    /// <summary>
    /// Keeps runs of three or more and clears the working list either way.
    /// </summary>
    private void TryToAddCombinationToCommonListAndClear(List<BaseItem> combination, List<List<BaseItem>> combinations)
    {
        if (combination.Count >= 3)
        {
            // A copy is stored because the same list is cleared and refilled for the next run.
            combinations.Add(combination.ToList());
            AddItemsToIgnoreIfAllCantBeDestroyed(combination);
        }

        combination.Clear();
    }

    /// <summary>
    /// Adds the run to the ignore list only when no member reports CanBeDestroyedInCombination; a
    /// member without a colorable property counts as not destroyable. Repeated scans can add the
    /// same items again.
    /// </summary>
    private void AddItemsToIgnoreIfAllCantBeDestroyed(List<BaseItem> combination)
    {
        bool canBeAdded = true;
        foreach (BaseItem item in combination)
        {
            IColorable colorableProperty = item.GetColorableProperty();
            
            if (colorableProperty != null && colorableProperty.CanBeDestroyedInCombination)
            {
                canBeAdded = false;
                break;
            }
        }

        if (canBeAdded)
        {
            _ignoredItems.AddRange(combination);
        }
    }

    /// <summary>
    /// Counts members whose colorable property says they cannot be destroyed in a combination.
    /// Members with no colorable property are not counted, and the test needs exactly three.
    /// </summary>
    private bool AreThreeOfFourItemsCantBeDestroyed(List<BaseItem> combination)
    {
        int count = 0;
        foreach (BaseItem item in combination)
        {
            IColorable colorableProperty = item.GetColorableProperty();
            if (colorableProperty != null && !colorableProperty.CanBeDestroyedInCombination)
            {
                count++;
            }
        }

        return (count == 3);
    }

    private bool IsItemIgnored(BaseItem item)
    {
        return _ignoredItems.Contains(item);
    }

    /// <summary>
    /// The only way to empty the ignore list; until it is called, ignored items stay out of every
    /// later scan.
    /// </summary>
    public void ClearIgnoredItems()
    {
        _ignoredItems.Clear();
    }

    /// <summary>
    /// Visits every cell of the two-dimensional array and keeps items that are not under blockers
    /// and have a super type other than Simple. The combination's center is left unset.
    /// </summary>
    private CombinationInfo GetAllSuperItems()
    {
        CombinationInfo combinationInfo = new CombinationInfo();
        List<BaseItem> items = new List<BaseItem>();

        foreach (Cell cell in _field.Cells)
        {
            if (cell.Item == null)
            {
                continue;
            }

            if (cell.IsUnderBlockers())
            {
                continue;
            }

            ISuperable superableProperty = cell.Item.GetSuperableProperty();
            if (superableProperty == null)
            {
                continue;
            }

            if (superableProperty.SuperType != SuperType.Simple)
            {
                items.Add(cell.Item);
            }
        }

        combinationInfo.Items = items;

        return combinationInfo;
    }
}
