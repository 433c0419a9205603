/*
 * Works out what a swap or a settled board should clear on the match-3 field, and which cells turn
 * into special items. After a swap, two special items are first tried as a combination in both
 * orders, and some combination builders change items' super kinds straight away. Otherwise each
 * row and then each column is scanned into same-colour runs of three or more. The runs are laid
 * onto a per-cell scratch grid in passes: plain runs and their crossings, then five-long runs,
 * then crossing shapes of five or more cells, then four-long runs. Later passes only take cells
 * that are still plain. The grid is then regrouped by match id and each match gets a center cell,
 * while the scratch grids, the swap items and an ignored-item list stay in fields between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items;
using Match3.Items.Coloreds;
using Match3.Items.Components.Supers;
using Match3.Items.Main;
using Match3.Items.Properties;
using Match3.Matches;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Utils.Extensions;

namespace Match3.Matches
{
    using IColorable = global::Match3.Items.Properties.IColorable;
    using ISuperable = global::Match3.Items.Properties.ISuperable;
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class MatchesFinder
    {
        /// <summary>
        /// Items from kept runs in which no colorable item will be destroyed. Later scans skip
        /// them, including the vertical scan in the same FindMatches call, until ClearIgnoredItems
        /// empties the list.
        /// </summary>
        private readonly List<IMainItem> _ignoredItems = new List<IMainItem>();
        private readonly Field _field;
        /// <summary>
        /// Per-cell scratch state indexed [column, row]. It is allocated on first use with the
        /// field's size at that moment, and later scans reset the same elements in place.
        /// </summary>
        private MatchesGridElement[,] _matchesGrid;
        /// <summary>
        /// Flood-fill marks for FillMatchesGridBombs, indexed [column, row], allocated lazily and
        /// cleared on every call.
        /// </summary>
        private bool[,] _visitedElements;
        /// <summary>
        /// Swapped items from the last FindMatchesAfterSwap call. FindCentersInContainer prefers
        /// their cells as centers, and a direct FindMatches call still sees the stored values.
        /// </summary>
        private IMainItem _firstSwapItem;
        private IMainItem _secondSwapItem;

        public MatchesFinder(Field field)
        {
            _field = field;
        }

        /// <summary>
        /// Stores the swapped pair, then tries it as a special combination with the first item
        /// leading and then with the second leading. For example, a Simple item swapped onto a
        /// SuperLong is only caught by the second try. The ordinary line scan runs only when
        /// neither try returns a container, so a found combination replaces it.
        /// </summary>
        public MatchesContainer FindMatchesAfterSwap(IMainItem firstItem, IMainItem secondItem)
        {
            _firstSwapItem = firstItem;
            _secondSwapItem = secondItem;
            MatchesContainer matches = FindSuperMatches(firstItem, secondItem);
            if (matches == null)
            {
                matches = FindSuperMatches(secondItem, firstItem);
            }

            if (matches == null)
            {
                matches = FindMatches();
            }
            
            return matches;
        }

        /// <summary>
        /// Horizontal runs are scanned before vertical ones. Runs whose items will all survive are
        /// put on the ignored list during the horizontal scan, so those items cannot form vertical
        /// runs in the same call.
        /// </summary>
        public MatchesContainer FindMatches()
        {
            var hMatches = FindInLineItems(MatchDirection.Horizontal);
            var vMatches = FindInLineItems(MatchDirection.Vertical);
            return FindFiguresInMatches(hMatches, vMatches);
        }
        
        /// <summary>
        /// Gathers every special item not under blockers into one PostWin match under key 0. When
        /// there are none, the returned container holds no matches.
        /// </summary>
        public MatchesContainer FindSuperItems()
        {
            MatchesContainer superItems = new MatchesContainer();
            MatchContainer allSuperItems = new MatchContainer(MatchType.PostWin);
            allSuperItems.Cells = GetAllSuperItems();
            if (allSuperItems.Cells.Count > 0)
            {
                superItems.Matches.Add(0, allSuperItems);
            }
            
            return superItems;
        }

        /// <summary>
        /// Lets ignored items take part in scans again; nothing else in this class empties the
        /// list.
        /// </summary>
        public void ClearIgnoredItems()
        {
            _ignoredItems.Clear();
        }

        /// <summary>
        /// Returns null when either item is not superable, or when this order of kinds has no rule,
        /// e.g. Cross then Simple, or LongHorizontal then Cross. In those cases the caller tries
        /// the reverse order. The SuperLong pair is tested first because that rule does not depend
        /// on order.
        /// </summary>
        private MatchesContainer FindSuperMatches(IItem firstItem, IItem secondItem)
        {
            MatchesContainer matches = null;
            ISuperable firstSuperable = firstItem as ISuperable;
            ISuperable secondSuperable = secondItem as ISuperable;
            if (firstSuperable == null || secondSuperable == null)
            {
                return null;
            }
            
            if (firstSuperable.SuperId == SuperId.SuperLong && secondSuperable.SuperId == SuperId.SuperLong)
            {
                matches = GetAllItemsForTwoSuperLong(firstItem, secondItem);
            }
            else
            {
                switch (firstSuperable.SuperId)
                {
                    case SuperId.SuperLong:
                        // The second item's colour selects which items the SuperLong clears, so it
                        // is read through IColorable.
                        IColorable secondColorable = (IColorable) secondItem;
                        switch (secondSuperable.SuperId)
                        {
                            case SuperId.Simple:
                                matches = GetAllItemsSameColor(firstItem, secondColorable.Color);
                                break;
                            case SuperId.LongHorizontal:
                            case SuperId.LongVertical:
                            case SuperId.Cross:
                                // A SuperLong with a line or cross item first turns every
                                // same-coloured item into that kind; a Simple partner only gathers
                                // the colour.
                                matches = GetAllItemsSameColorAndChangeSuperType(firstItem, secondColorable.Color,
                                    secondSuperable.SuperId);
                                break;
                        }

                        break;
                    // Cross with Cross clears two 3x3 areas. Cross with a line item clears one 3x3
                    // area, and its simple items take that line kind.
                    case SuperId.Cross:
                        switch (secondSuperable.SuperId)
                        {
                            case SuperId.Cross:
                                matches = GetDoubleSquare(firstItem, secondItem);
                                break;
                            case SuperId.LongHorizontal:
                                matches = GetSquareAndChangeSuperType(firstItem, SuperId.LongHorizontal);
                                break;
                            case SuperId.LongVertical:
                                matches = GetSquareAndChangeSuperType(firstItem, SuperId.LongVertical);
                                break;
                        }

                        break;
                    // Both line orientations lead to the same builder, which turns the second item
                    // so that the pair covers both directions.
                    case SuperId.LongHorizontal:
                        switch (secondSuperable.SuperId)
                        {
                            case SuperId.LongHorizontal:
                            case SuperId.LongVertical:
                                matches = GetHorizontalAndVertical(firstItem, secondItem, SuperId.LongHorizontal);
                                break;
                        }

                        break;
                    case SuperId.LongVertical:
                        switch (secondSuperable.SuperId)
                        {
                            case SuperId.LongHorizontal:
                            case SuperId.LongVertical:
                                matches = GetHorizontalAndVertical(firstItem, secondItem, SuperId.LongVertical);
                                break;
                        }

                        break;
                }
            }

            return matches;
        }

        /// <summary>
        /// Ensures one horizontal and one vertical line. changedId is the first item's kind, and a
        /// second item of the same kind is switched to the other one, e.g. two LongHorizontal items
        /// leave the second as LongVertical. The match is Simple, centred on the first item's cell,
        /// and holds only the second item's cell.
        /// </summary>
        private MatchesContainer GetHorizontalAndVertical(IItem firstItem, IItem secondItem, SuperId changedId)
        {
            MatchContainer match = new MatchContainer(MatchType.Simple);
            ISuperable secondSuperable = (ISuperable) secondItem;
            switch (changedId)
            {
                
                case SuperId.LongHorizontal:
                    if (secondSuperable.SuperId == SuperId.LongHorizontal)
                    {
                        secondSuperable.SetSuperId(SuperId.LongVertical, SuperIdChangingReason.ChangeInCombination);
                    }
                    break;
                case SuperId.LongVertical:
                    if (secondSuperable.SuperId == SuperId.LongVertical)
                    {
                        secondSuperable.SetSuperId(SuperId.LongHorizontal, SuperIdChangingReason.ChangeInCombination);
                    }
                    break;
            }
            match.Center = _field.GetCell(firstItem.Coords);
            match.Cells.Add(_field.GetCell(secondItem.Coords));
            return new MatchesContainer {Matches = {{0, match}}};
        }
        
        private MatchesContainer GetAllItemsForTwoSuperLong(IItem firstItem, IItem secondItem)
        {
            // The two swapped cells are added first. Every other cell follows, skipped by item
            // identity rather than by position, and no center is set.
            MatchContainer match = new MatchContainer(MatchType.SwapTwoSuperLong);
            match.Cells.Add(_field.GetCell(firstItem.Coords));
            match.Cells.Add(_field.GetCell(secondItem.Coords));
            for (int i = 0; i < _field.ColumnsCount; i++)
            {
                for (int j = 0; j < _field.RowsCount; j++)
                {
                    // _field.Cells is indexed [column, row], the same way as GetCell(i, j)
                    // elsewhere in this class.
                    if (_field.Cells[i, j].Item == firstItem || _field.Cells[i, j].Item == secondItem)
                        continue;
                    match.Cells.Add(_field.Cells[i, j]);
                }
            }
            
            return new MatchesContainer {Matches = {{0, match}}};
        }

        /// <summary>
        /// Centres on the given item's cell and gathers each colorable item of the given colour.
        /// The center itself is not among the cells when its item is a SuperLong, because
        /// SuperLongs are skipped.
        /// </summary>
        private MatchesContainer GetAllItemsSameColor(IItem center, ItemColor color)
        {
            MatchContainer match = new MatchContainer(MatchType.SwapSuperLongAndNotSuperLong);
            match.Center = _field.GetCell(center.Coords);
            for (int i = 0; i < _field.ColumnsCount; i++)
            {
                for (int j = 0; j < _field.RowsCount; j++)
                {
                    Cell cell = _field.GetCell(i, j);
                    if (cell == null || cell.Item == null || cell.Item.IsColorable == false)
                        continue;
                    // Other SuperLongs on the board are never gathered by colour.
                    if (cell.Item.IsSuperable && ((ISuperable) cell.Item).SuperId == SuperId.SuperLong)
                        continue;
                    if (cell.IsUnderHidingBlocker())
                        continue;
                    IColorable colored = (IColorable) _field.Cells[i, j].Item;
                    if (colored.Color == color)
                        match.Cells.Add(_field.Cells[i, j]);
                }
            }

            return new MatchesContainer {Matches = {{0, match}}};
        }
        
        /// <summary>
        /// Changes the kind of each gathered item that is superable, not a SuperLong and not under
        /// blockers. This includes items that already have another special kind.
        /// </summary>
        private MatchesContainer GetAllItemsSameColorAndChangeSuperType(IItem center, ItemColor color, SuperId superId)
        {
            MatchesContainer matches = GetAllItemsSameColor(center, color);
            foreach (Cell cell in matches.Matches[0].Cells)
            {
                if (_field.GetCell(cell.Coords).IsUnderBlockers() == true)
                    continue;
                ISuperable superable = cell.Item as ISuperable;
                if (superable == null || superable.SuperId == SuperId.SuperLong)
                    continue;
                // For line kinds, superId is overwritten with a random orientation. The new value
                // is still a line kind, so each following cell rolls again and orientations are
                // chosen per cell. Cross is applied unchanged. The integer Range(0, 2) yields 0 or
                // 1.
                switch (superId)
                {
                    case SuperId.LongHorizontal:
                        
                    case SuperId.LongVertical:
                        superId = UnityEngine.Random.Range(0, 2) == 0
                            ? SuperId.LongVertical
                            : SuperId.LongHorizontal;
                        break;
                }

                superable.SetSuperId(superId, SuperIdChangingReason.ChangeInCombination);
            }

            return matches;
        }
        
        /// <summary>
        /// Match cells and the square are the same list, so exactly the cleared neighbours are
        /// upgraded. Only Simple superable items not under blockers change, and the center is not
        /// part of the square.
        /// </summary>
        private MatchesContainer GetSquareAndChangeSuperType(IItem center, SuperId superId)
        {
            List<Cell> square = GetSquare(center.Coords);
            MatchContainer match = new MatchContainer(MatchType.Simple);
            match.Center = _field.GetCell(center.Coords);
            match.Cells = square;
            foreach (Cell cell in square)
            {
                if (cell.IsUnderBlockers() == true)
                    continue;
                if (cell.Item == null || cell.Item.IsSuperable == false)
                    continue;
                ISuperable superable = (ISuperable)cell.Item;
                if (superable.SuperId == SuperId.Simple)
                {
                    superable.SetSuperId(superId, SuperIdChangingReason.ChangeInCombination);
    
                }
            }
            return new MatchesContainer {Matches = {{0, match}}};
        }

        /// <summary>
        /// Union drops cells shared by the two 3x3 areas. Each square omits only its own center, so
        /// the first item's cell can appear among the cells when it lies within one step of the
        /// second item.
        /// </summary>
        private MatchesContainer GetDoubleSquare(IItem firstItem, IItem secondItem)
        {
            MatchContainer match = new MatchContainer(MatchType.Simple);
            match.Center = _field.GetCell(firstItem.Coords);
            match.Cells = GetSquare(firstItem.Coords).Union(GetSquare(secondItem.Coords)).ToList();
            return new MatchesContainer {Matches = {{0, match}}};
        }

        /// <summary>
        /// Returns up to eight neighbours, diagonals included, within one column and one row of
        /// center. Null results from GetCell, holes and the center itself are left out.
        /// </summary>
        private List<Cell> GetSquare(Coords center)
        {
            List<Cell> cells = new List<Cell>();
            for (int i = center.Column - 1; i <= center.Column + 1; i++)
            {
                for (int j = center.Row - 1; j <= center.Row + 1; j++)
                {
                    Cell cell = _field.GetCell(i, j);
                    if (cell == null || cell.IsHole() || cell.Coords == center)
                        continue;
                    cells.Add(cell);
                }
            }
            
            return cells;
        }

        #region Find simple matches

        /// <summary>
        /// Allocation happens only when the grid is null; every call then resets all elements, so
        /// no marks from the previous scan survive.
        /// </summary>
        private void ResetMatchesGrid()
        {
            if (_matchesGrid == null)
            {
                _matchesGrid = new MatchesGridElement[_field.ColumnsCount, _field.RowsCount];
                for (int i = 0; i < _matchesGrid.GetLength(0); i++)
                {
                    for (int j = 0; j < _matchesGrid.GetLength(1); j++)
                    {
                        _matchesGrid[i, j] = new MatchesGridElement();
                    }
                }
            }

            for (int i = 0; i < _matchesGrid.GetLength(0); i++)
            {
                for (int j = 0; j < _matchesGrid.GetLength(1); j++)
                {
                    _matchesGrid[i, j].Reset();
                }
            }
        }

        /// <summary>
        /// Each run gets its own match id and cross id, and its elements share one list. Meeting a
        /// cell claimed by an earlier run marks a crossing: this run's elements so far and all of
        /// the earlier run's elements take this run's cross id, and later elements of this run take
        /// it as they are claimed. The shared cell keeps its earlier match id. Example: a
        /// horizontal run at row 2, columns 0-2, gets ids 0. A vertical run in column 1, rows 1-3,
        /// gets match id 1, and after row 3 all five cells carry cross id 1.
        /// </summary>
        private void FillMatchesGridSimples(List<List<IMainItem>> matches, ref int matchId, ref int crossId)
        {
            foreach (List<IMainItem> match in matches)
            {
                // The same list object is stored in every element of this run, so a crossing run
                // reaches all of them through the shared cell.
                List<MatchesGridElement> gridElements = new List<MatchesGridElement>();
                bool isCross = false;
                for (int i = 0; i < match.Count; i++)
                {
                    IMainItem item = match[i];
                    MatchesGridElement element = _matchesGrid[item.Coords.Column, item.Coords.Row];
                    // Runs in one direction never overlap, so an occupied element can only come
                    // from a run scanned earlier, in practice a horizontal run seen from the
                    // vertical pass.
                    if (element.Item == null)
                    {
                        gridElements.Add(element);
                        element.SetItem(item, MatchType.Simple, matchId, gridElements);
                        if (isCross)
                            element.SetCross(crossId);
                    }
                    else
                    {
                        foreach (MatchesGridElement gridElement in gridElements)
                        {
                            gridElement.SetCross(crossId);
                        }

                        foreach (MatchesGridElement gridElement in element.GridElements)
                        {
                            gridElement.SetCross(crossId);
                        }

                        isCross = true;
                    }
                }

                // Both counters advance once per run, crossed or not, so ids stay unique.
                matchId++;
                crossId++;
            }
        }
        
        /// <summary>
        /// Marks runs of five or more as SuperLong. An element that is already non-Simple can only
        /// be a horizontal SuperLong crossed by this vertical run. Then the elements marked so far
        /// in this attempt are fully reset, item included, the conflicting item is removed from the
        /// run and the run is retried while it still has five items.
        /// </summary>
        private void FillMatchesGridSuperLongs(List<List<IMainItem>> matches, ref int matchId)
        {
            foreach (List<IMainItem> match in matches)
            {
                bool removeMatches = false;
                do
                {
                    removeMatches = false;
                    if (match.Count >= 5)
                    {
                        List<MatchesGridElement> gridElements = new List<MatchesGridElement>();
                        for (int i = 0; i < match.Count; i++)
                        {
                            IMainItem item = match[i];
                            MatchesGridElement element = _matchesGrid[item.Coords.Column, item.Coords.Row];
                            if (element.MatchType == MatchType.Simple)
                            {
                                element.SetItem(item, MatchType.SuperLong, matchId);
                                gridElements.Add(element);
                            }
                            else
                            {
                                foreach (MatchesGridElement gridElement in gridElements)
                                {
                                    gridElement.Reset();
                                }

                                // Removing the item changes the shared run list, so a run cut to
                                // four is later seen by FillMatchesGridLongs as a four-long
                                // candidate.
                                match.RemoveAt(i);
                                removeMatches = true;
                                break;
                            }
                        }
                        if (!removeMatches)
                        {
                            matchId++;
                        }
                    }
                } while (removeMatches == true);
            }
        }

        /// <summary>
        /// Marks runs of exactly four as a line kind chosen by direction, remembering each
        /// element's earlier match id. An element already taken, by a SuperLong, a crossing shape
        /// or a horizontal four-run, sends the elements changed so far back to Simple with their
        /// old ids and removes the item. That leaves three items, so the retry loop ends and the
        /// run stays Simple.
        /// </summary>
        private void FillMatchesGridLongs(List<List<IMainItem>> matches, ref int matchId, MatchDirection direction)
        {
            foreach (List<IMainItem> match in matches)
            {
                bool removeMatches = false;
                do
                {
                    removeMatches = false;
                    if (match.Count == 4)
                    {
                        MatchType matchType = direction == MatchDirection.Horizontal ? MatchType.LongHorizontal : MatchType.LongVertical;
                        List<MatchesGridElement> gridElements = new List<MatchesGridElement>();
                        List<int> previousMatchIds = new List<int>();
                        for (int i = 0; i < match.Count; i++)
                        {
                            IMainItem item = match[i];
                            MatchesGridElement element = _matchesGrid[item.Coords.Column, item.Coords.Row];
                            if (element.MatchType == MatchType.Simple)
                            {
                                // Saved so the rollback below can restore each element's plain-run
                                // id, index for index with gridElements.
                                previousMatchIds.Add(element.MatchId);
                                element.SetItem(item, matchType, matchId);
                                gridElements.Add(element);
                            }
                            else
                            {
                                for (int k = 0; k < gridElements.Count; k++)
                                {
                                    gridElements[k].SetItem(gridElements[k].Item, MatchType.Simple, previousMatchIds[k]);
                                }

                                match.RemoveAt(i);
                                removeMatches = true;
                                break;
                            }
                        }
                        if (!removeMatches)
                        {
                            matchId++;
                        }
                    }
                } while (removeMatches == true);
            }
        }

        /// <summary>
        /// Starts a flood fill from each unvisited Simple element with an item, using its colour
        /// and cross id. A connected group of five or more becomes one Cross match with a fresh id;
        /// e.g. three across plus three down sharing one cell gives five. Elements already taken as
        /// SuperLong are never visited, since only Simple ones qualify.
        /// </summary>
        private void FillMatchesGridBombs(ref int matchId)
        {
            if (_visitedElements == null)
                _visitedElements = new bool[_field.ColumnsCount, _field.RowsCount];
            for (int i = 0; i < _visitedElements.GetLength(0); i++)
            {
                for (int j = 0; j < _visitedElements.GetLength(1); j++)
                {
                    _visitedElements[i, j] = false;
                }
            }
            
            for (int i = 0; i < _matchesGrid.GetLength(0); i++)
            {
                for (int j = 0; j < _matchesGrid.GetLength(1); j++)
                {
                    MatchesGridElement element = _matchesGrid[i, j];
                    // Elements outside any crossing start a fill that FindAdjacentItems rejects at
                    // once, giving an empty list, so they stay Simple.
                    if (element.Item == null || element.MatchType != MatchType.Simple)
                        continue;
                    if (_visitedElements[element.Item.Coords.Column, element.Item.Coords.Row])
                        continue;
                    List<MatchesGridElement> bombList = new List<MatchesGridElement>();
                    ItemColor matchColor = ((IColorable) element.Item).Color;
                    FindAdjacentItems(element, bombList, matchColor, element.CrossId);
                    if (bombList.Count >= 5)
                    {
                        foreach (MatchesGridElement gridElement in bombList)
                        {
                            gridElement.MatchId = matchId;
                            gridElement.MatchType = MatchType.Cross;
                        }
                        matchId++;
                    }
                }
            }
        }

        /// <summary>
        /// Depth-first fill over the four neighbours in _matchesGrid. An element is accepted only
        /// if it is Simple, holds an unvisited item, has the target colour, belongs to a crossing
        /// and has the same cross id. Only accepted elements are marked visited, so a rejected one
        /// can still start or join another group. Bounds are checked against the field's counts
        /// before each step.
        /// </summary>
        private void FindAdjacentItems(MatchesGridElement element, List<MatchesGridElement> bombList,
            ItemColor matchColor, int crossId)
        {
            if (element.MatchType != MatchType.Simple || element.Item == null ||
                _visitedElements[element.Item.Coords.Column, element.Item.Coords.Row])
            {
                return;
            }

            if (((IColorable) element.Item).Color != matchColor || !element.IsCross || element.CrossId != crossId)
            {
                return;
            }
            

            Coords coords = element.Item.Coords;
            _visitedElements[coords.Column, coords.Row] = true;
            bombList.Add(element);

            if (coords.Column > 0)
            {
                FindAdjacentItems(_matchesGrid[coords.Column - 1, coords.Row], bombList, matchColor, crossId);
            }

            if (coords.Column < _field.ColumnsCount - 1)
            {
                FindAdjacentItems(_matchesGrid[coords.Column + 1, coords.Row], bombList, matchColor, crossId);
            }

            if (coords.Row > 0)
            {
                FindAdjacentItems(_matchesGrid[coords.Column, coords.Row - 1], bombList, matchColor, crossId);
            }

            if (coords.Row < _field.RowsCount - 1)
            {
                FindAdjacentItems(_matchesGrid[coords.Column, coords.Row + 1], bombList, matchColor, crossId);
            }
        }

        /// <summary>
        /// Passes each element that holds an item to AddItemToMatch with its match id, type and
        /// cell. Elements are passed column by column, rows ascending within a column.
        /// </summary>
        private MatchesContainer CreateMatchesContainer()
        {
            MatchesContainer container = new MatchesContainer();
            for (int i = 0; i < _matchesGrid.GetLength(0); i++)
            {
                for (int j = 0; j < _matchesGrid.GetLength(1); j++)
                {
                    MatchesGridElement element = _matchesGrid[i, j];
                    if (element.Item == null)
                        continue;
                    container.AddItemToMatch(element.MatchId, element.MatchType, _field.GetCell(element.Item.Coords));
                }
            }

            return container;
        }

        /// <summary>
        /// Picks one center per match, may downgrade the match type, then removes the center from
        /// the match's cells.
        /// </summary>
        private void FindCentersInContainer(MatchesContainer container)
        {
            foreach (KeyValuePair<int, MatchContainer> containerMatch in container.Matches)
            {
                foreach (Cell cell in containerMatch.Value.Cells)
                {
                    // The first cell in the list holding either stored swap item becomes the
                    // center; a given cell can hold only one of them.
                    if (containerMatch.Value.Center == null)
                    {
                        if (cell.Item == _secondSwapItem)
                        {
                            containerMatch.Value.Center = cell;
                        }
                    }
                    if (containerMatch.Value.Center == null)
                    {
                        if (cell.Item == _firstSwapItem)
                        {
                            containerMatch.Value.Center = cell;
                        }
                    }
                }

                // With no swapped item in the match, the middle cell is used: index Count / 2,
                // e.g. index 1 of 3 cells or index 2 of 4.
                if (containerMatch.Value.Center == null)
                {
                    containerMatch.Value.Center = containerMatch.Value.Cells[containerMatch.Value.Cells.Count / 2];
                }

                // A center that cannot become a special item moves to the first cell not under
                // blockers that holds a Simple superable item. Such a center is one that is not
                // superable, is under blockers or is already special. If no cell qualifies, the
                // center stays where it is.
                ISuperable superable = containerMatch.Value.Center.Item as ISuperable;
                if (superable == null || _field.GetCell(containerMatch.Value.Center.Coords).IsUnderBlockers() ||
                    superable.SuperId != SuperId.Simple)
                {
                    foreach (Cell cell in containerMatch.Value.Cells)
                    {
                        if (_field.GetCell(cell.Coords).IsUnderBlockers())
                            continue;
                        ISuperable itemSuperable = cell.Item as ISuperable;
                        if (itemSuperable != null && itemSuperable.SuperId == SuperId.Simple)
                        {
                            containerMatch.Value.Center = cell;
                            break;
                        }
                    }
                }

                // The match becomes Simple when its center is already special, or when a four-long
                // line has exactly three items that will survive. The count runs before the center
                // is removed, so all four cells are included.
                ISuperable centralItem = containerMatch.Value.Center.Item as ISuperable;
                bool isCenterSuper = centralItem != null && centralItem.SuperId != SuperId.Simple;
                bool isSuperNeedSnap = (containerMatch.Value.MatchType == MatchType.LongVertical ||
                                        containerMatch.Value.MatchType == MatchType.LongHorizontal) &&
                                       Are3OutOf4ItemsNotDestroyable(containerMatch.Value.Cells
                                           .Select(cell => cell.Item).ToList());
                if (isCenterSuper || isSuperNeedSnap)
                {
                    containerMatch.Value.MatchType = MatchType.Simple;
                }

                // After this, Cells holds only the cleared cells other than the center.
                containerMatch.Value.Cells.Remove(containerMatch.Value.Center);
            }
        }

        /// <summary>
        /// The pass order sets precedence: SuperLong claims cells before crossing shapes, and
        /// crossing shapes before four-long lines. matchId is carried through every pass, so ids
        /// are unique within one result.
        /// </summary>
        private MatchesContainer FindFiguresInMatches(List<List<IMainItem>> hMatches, List<List<IMainItem>> vMatches)
        {
            ResetMatchesGrid();
            int matchId = 0;
            int crossId = 0;
            FillMatchesGridSimples(hMatches, ref matchId, ref crossId);
            FillMatchesGridSimples(vMatches, ref matchId, ref crossId);
            FillMatchesGridSuperLongs(hMatches, ref matchId);
            FillMatchesGridSuperLongs(vMatches, ref matchId);
            FillMatchesGridBombs(ref matchId);
            FillMatchesGridLongs(hMatches, ref matchId, MatchDirection.Horizontal);
            FillMatchesGridLongs(vMatches, ref matchId, MatchDirection.Vertical);
            
            MatchesContainer matches = CreateMatchesContainer();
            FindCentersInContainer(matches);
            return matches;
        }

        /// <summary>
        /// Walks indices 0 to 8 on both axes with fixed bounds instead of the field's counts. In
        /// horizontal mode the outer index is the row and GetCell receives (column, row); in
        /// vertical mode the outer index is the column. Each break in the line hands the current
        /// run to AddMatchToCommonList and resets matchColor to Any.
        /// </summary>
        private List<List<IMainItem>> FindInLineItems(MatchDirection direction)
        {
            List<List<IMainItem>> matches = new List<List<IMainItem>>();
            ItemColor matchColor = ItemColor.Any;

            for (int i = 0; i < 9; i++)
            {
                List<IMainItem> match = new List<IMainItem>();
                for (int j = 0; j < 9; j++)
                {
                    Cell cell;
                    switch (direction)
                    {
                        case MatchDirection.Horizontal:
                            cell = _field.GetCell(j, i);
                            break;
                        case MatchDirection.Vertical:
                            cell = _field.GetCell(i, j);
                            break;
                        default:
                            throw new Exception("undefined direction {0}".FormatString(direction));
                    }

                    if (cell == null)
                    {
                        AddMatchToCommonList(match, matches);
                        matchColor = ItemColor.Any;
                        continue;
                    }

                    IMainItem mainItem = cell.Item;

                    // The run breaks at a missing item or an item that is not colorable. It also
                    // breaks at one that cannot compose a match, is ignored, is a SuperLong, or
                    // sits under a hiding blocker.
                    if (mainItem == null || mainItem.IsColorable == false ||
                        ((IColorable)mainItem).CanComposeMatch == false || IsItemIgnored(mainItem) ||
                        (mainItem.IsSuperable && ((ISuperable) mainItem).SuperId == SuperId.SuperLong) || cell.IsUnderHidingBlocker())
                    {
                        AddMatchToCommonList(match, matches);
                        matchColor = ItemColor.Any;
                        continue;
                    }

                    IColorable colored = (IColorable)mainItem;
                    // On a colour change the finished run is flushed before the new item starts
                    // the next run, e.g. colours A A A B keep the three A items as a run when B
                    // arrives.
                    if (colored.Color != matchColor)
                    {
                        AddMatchToCommonList(match, matches);
                        matchColor = colored.Color;
                    }

                    match.Add(mainItem);
                }

                // Flushes the run that reaches the end of the line so it is not merged into the
                // next line.
                AddMatchToCommonList(match, matches);
                matchColor = ItemColor.Any;
            }

            return matches;
        }

        /// <summary>
        /// Keeps runs of three or more as a copy, because the same buffer is cleared and reused for
        /// the next run. A kept run whose items will all survive also goes onto the ignored list.
        /// </summary>
        private void AddMatchToCommonList(List<IMainItem> match, List<List<IMainItem>> matches)
        {
            if (match.Count >= 3)
            {
                matches.Add(match.ToList());
                IgnoreItemsIfAllAreNotDestroyable(match);
            }
            match.Clear();
        }

        private void IgnoreItemsIfAllAreNotDestroyable(List<IMainItem> items)
        {
            if (AreAllItemsNotDestroyable(items))
            {
                _ignoredItems.AddRange(items);
            }
        }

        /// <summary>
        /// True only for exactly four items of which exactly three are colorable and not to be
        /// destroyed in the match. Four colorable items with one to be destroyed give true; with
        /// two to be destroyed they give false.
        /// </summary>
        private bool Are3OutOf4ItemsNotDestroyable(List<IMainItem> items)
        {
            if (items.Count != 4)
            {
                return false;
            }

            int count = 0;
            foreach (IMainItem item in items)
            {
                IColorable colorable = item as IColorable;
                if (colorable != null && colorable.WillBeDestroyedInMatch == false)
                {
                    count++;
                }
            }

            return count == 3;
        }

        /// <summary>
        /// True unless some colorable item will be destroyed. Non-colorable items are not counted,
        /// and an empty list gives true.
        /// </summary>
        private bool AreAllItemsNotDestroyable(List<IMainItem> items)
        {
            bool areAllItemsNotDestroyable = true;
            foreach (IMainItem item in items)
            {
                IColorable colorable = item as IColorable;
                if (colorable != null && colorable.WillBeDestroyedInMatch == true)
                {
                    areAllItemsNotDestroyable = false;
                    break;
                }
            }

            return areAllItemsNotDestroyable;
        }
        #endregion

        /// <summary>
        /// Linear search, repeated for every item tested during a scan.
        /// </summary>
        private bool IsItemIgnored(IMainItem item)
        {
            return _ignoredItems.Contains(item);
        }

        private List<Cell> GetAllSuperItems()
        {
            List<Cell> cells = new List<Cell>();
            Cell[,] arrayGrid = _field.Cells;
            int length1 = arrayGrid.GetLength(0);
            int length2 = arrayGrid.GetLength(1);
            for (int column = 0; column < length1; column++)
            {
                for (int row = 0; row < length2; row++)
                {
                    Cell cell = arrayGrid[column, row];
                    // Cells under blockers are skipped before their items are examined; cells are
                    // read [column, row] straight from the field.
                    if (cell.IsUnderBlockers() == true) 
                        continue;
                    if (cell.Item != null)
                    {
                        if (!(cell.Item is ISuperable superable))
                            continue;
                        if (superable.SuperId == SuperId.Simple)
                            continue;
                        
                        cells.Add(cell);
                    }
                }
            }

            return cells;
        }

        /// <summary>
        /// Scratch state for one field cell during a scan. MatchId and CrossId are -1 while
        /// unassigned, IsCross marks a cell that belongs to a crossing, and GridElements is the
        /// list shared by the plain run that first claimed the cell.
        /// </summary>
        private class MatchesGridElement
        {
            public IItem Item = null;
            public MatchType MatchType = MatchType.Simple;
            public bool IsCross = false;
            public List<MatchesGridElement> GridElements = null;
            
            public int MatchId = -1;
            public int CrossId = -1;

            public MatchesGridElement()
            {
            }

            /// <summary>
            /// Returns the element to its unclaimed state, item included, so later passes can only
            /// re-claim it through SetItem.
            /// </summary>
            public void Reset()
            {
                Item = null;
                MatchId = -1;
                MatchType = MatchType.Simple;
                GridElements = null;
                IsCross = false;
                CrossId = -1;
            }

            /// <summary>
            /// Leaves IsCross, CrossId and GridElements untouched, so re-marking a cell in a later
            /// pass keeps its crossing data.
            /// </summary>
            public void SetItem(IItem item, MatchType matchType, int matchId)
            {
                Item = item;
                MatchType = matchType;
                MatchId = matchId;
            }
            
            public void SetItem(IItem item, MatchType matchType, int matchId, List<MatchesGridElement> gridElements)
            {
                SetItem(item, matchType, matchId);
                GridElements = gridElements;
            }

            public void SetCross(int crossId)
            {
                IsCross = true;
                CrossId = crossId;
            }
        }

        private enum MatchDirection
        {
            Horizontal,
            Vertical
        }
    }
}
