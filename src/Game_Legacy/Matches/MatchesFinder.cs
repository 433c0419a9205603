/*
 * Detects match-three combinations on a 9 by 9 field and returns them as MatchesContainer groups
 * keyed by match id. After a swap, FindMatchesAfterSwap first tries special pairings of two super
 * items in both orders, and scans the whole board only when neither order applies. The scan
 * collects same-color runs of three or more per row and column, then classifies them on the shared
 * _matchesGrid scratch grid in a fixed order: plain runs and crossings, five-long lines, crossing
 * shapes of five or more, then four-long lines. Cells are then grouped by match id, and each group
 * gets a center cell that prefers the swapped items. Items from runs where nothing can be
 * destroyed are kept in _ignoredItems across calls until ClearIgnoredItems runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.GameField;
using Game_Legacy.Matches;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Random = UnityEngine.Random;

namespace Game_Legacy.Matches
{
    public class MatchesFinder : IMatchesFinder
    {
        private readonly IField _field;
        /// <summary>
        /// Items from runs in which no item can be destroyed in a combination; they break runs in
        /// every later scan until ClearIgnoredItems empties the list.
        /// </summary>
        private readonly List<BaseItem> _ignoredItems = new List<BaseItem>();
        /// <summary>
        /// Scratch grid indexed [column, row] and reused by every scan; the constructor fills it
        /// once, so Reset and SetItem never meet a null element.
        /// </summary>
        private readonly MatchesGridElement[,] _matchesGrid = new MatchesGridElement[9, 9];
        /// <summary>
        /// Flood-fill marks for the crossing-shape pass, cleared at the start of that pass.
        /// </summary>
        private readonly bool[,] _visitedElements = new bool[9, 9];

        public MatchesFinder(IField field)
        {
            _field = field;

            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 9; j++)
                    _matchesGrid[i, j] = new MatchesGridElement();
            }
        }

        /// <summary>
        /// Stored by FindMatchesAfterSwap so FindCentersInContainer can prefer the swapped cells as
        /// centers; a direct FindMatches call reuses whatever the last swap stored.
        /// </summary>
        private BaseItem _firstSwapItem;
        private BaseItem _secondSwapItem;

        /// <summary>
        /// Находит матчи после перемещения предмета
        /// </summary>
        /// <param name="firstItem">Предмет который подвинули</param>
        /// <param name="secondItem">Предмет с которым поменяли</param>
        public MatchesContainer FindMatchesAfterSwap(BaseItem firstItem, BaseItem secondItem)
        {
            _firstSwapItem = firstItem;
            _secondSwapItem = secondItem;

            MatchesContainer matches = null;

            // Both orders are tried because FindSuperMatches only handles a pair by the first
            // item's super type, so Simple with SuperLong is found only as SuperLong with Simple.
            matches = FindSuperMatches(firstItem, secondItem);
            if (matches == null)
                matches = FindSuperMatches(secondItem, firstItem);
            // Null from both orders means the pair is no super combination, so the whole board is
            // scanned normally.
            if (matches == null)
                matches = FindMatches();

            return matches;
        }

        /// <summary>
        /// Поиск совпадений на игровом поле
        /// </summary>
        /// <returns>Совпадения</returns>
        public MatchesContainer FindMatches()
        {
            // Horizontal runs are collected first, so their indestructible items are already in
            // _ignoredItems and break runs in the vertical scan.
            var hMatches = FindInLineItems(MatchDirection.Horizontal);
            var vMatches = FindInLineItems(MatchDirection.Vertical);

            return FindFiguresInMatches(hMatches, vMatches);
        }

        public MatchesContainer FindSuperItems()
        {
            // Gathers every unblocked super item into one PostWin match under key 0; with none,
            // the container is returned empty rather than holding an empty match.
            var finder = new MatchesContainer();
            var container = new MatchContainer(MatchType.PostWin)
            {
                Cells = GetAllSuperItems()
            };
            if (container.Cells.Count > 0)
            {
                finder.Matches.Add(0, container);
            }

            return finder;
        }

        #region public

        public void ClearIgnoredItems()
        {
            _ignoredItems.Clear();
        }

        #endregion

        #region FindMatches

        /// <summary>
        /// Ищет совпадения с супер бонусами
        /// </summary>
        /// <param name="firstItem">Первый предмет</param>
        /// <param name="secondItem">Второй предмет</param>
        /// <returns>Возвращает совпадения с супер бонусами, если их нет - возвращает null</returns>
        private MatchesContainer FindSuperMatches(BaseItem firstItem, BaseItem secondItem)
        {
            MatchesContainer matches = null;

            // A missing superable property on either item means no super combination, so null
            // sends the caller to the other order or a normal scan.
            var firstSuperableItem = firstItem.GetSuperableProperty();
            var secondSuperableItem = secondItem.GetSuperableProperty();
            if (firstSuperableItem == null || secondSuperableItem == null)
                return null;

            // Two SuperLongs take the whole board, whatever order they arrive in.
            if (firstSuperableItem.SuperId == SuperId.SuperLong && secondSuperableItem.SuperId == SuperId.SuperLong)
            {
                matches = GetAllItemsForTwoSuperLong(firstItem, secondItem);
                return matches;
            }

            switch (firstSuperableItem.SuperId)
            {
                case SuperId.SuperLong:
                    // The color comes from the second item, the one swapped with the SuperLong,
                    // and decides which items are collected.
                    var firstColorableItem = secondItem.GetColorableProperty();
                    switch (secondSuperableItem.SuperId)
                    {
                        case SuperId.Simple:
                            matches = GetAllItemsSameColor(firstItem, firstColorableItem.Color);
                            break;
                        // With a line or cross super, every collected item of that color is also
                        // turned into that super type.
                        case SuperId.LongHorizontal:
                        case SuperId.LongVertical:
                        case SuperId.Cross:
                            matches = GetAllItemsSameColorAndChangeSuperType(firstItem, firstColorableItem.Color,
                                secondSuperableItem.SuperId);
                            break;
                    }
                    break;
                      
                // A Cross paired with a Simple or a SuperLong leaves null here; the reversed call
                // handles the SuperLong case, and a Cross with a Simple falls back to a normal
                // scan.
                case SuperId.Cross:
                    switch (secondSuperableItem.SuperId)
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
                
                // Two line supers always end as one horizontal and one vertical; the first item's
                // own type decides which orientation the second must take.
                case SuperId.LongHorizontal:
                    switch (secondSuperableItem.SuperId)
                    {
                        case SuperId.LongHorizontal:
                        case SuperId.LongVertical:
                            matches = GetHorizontalAndVertical(firstItem, secondItem, SuperId.LongHorizontal);
                            break;
                    }
                    break;
                
                case SuperId.LongVertical:
                    switch (secondSuperableItem.SuperId)
                    {
                        case SuperId.LongHorizontal:
                        case SuperId.LongVertical:
                            matches = GetHorizontalAndVertical(firstItem, secondItem, SuperId.LongVertical);
                            break;
                    }
                    break;
            }

            return matches;
        }

        /// <summary>
        /// changedId is the first item's type, and a second item of the same orientation is
        /// flipped: LongHorizontal with LongHorizontal leaves the second as LongVertical, while a
        /// mixed pair stays unchanged.
        /// </summary>
        private MatchesContainer GetHorizontalAndVertical(BaseItem firstItem, BaseItem secondItem, SuperId changedId)
        {
            var container = new MatchContainer(MatchType.Simple);
            var itemSuperable = secondItem.GetSuperableProperty();
            switch (changedId)
            {
                case SuperId.LongHorizontal:
                    if (itemSuperable.SuperId == SuperId.LongHorizontal)
                        itemSuperable.SetSuperType(SuperId.LongVertical, SuperTypeSetReason.ChangeInCombination);
                    break;
                case SuperId.LongVertical:
                    if (itemSuperable.SuperId == SuperId.LongVertical)
                        itemSuperable.SetSuperType(SuperId.LongHorizontal, SuperTypeSetReason.ChangeInCombination);
                    break;
            }

            // The result is a Simple match with the first item's cell as center and the second
            // item's cell as its only other cell.
            container.Center = _field.GetCell(firstItem.Coords);
            container.Cells.Add(_field.GetCell(secondItem.Coords));

            var matches = new MatchesContainer {Matches = {{0, container}}};

            return matches;
        }

        /// <summary>
        /// Collects the two swapped cells first, then every other cell of the field, including
        /// cells without an item, as one SwapTwoSuperLong match.
        /// </summary>
        private MatchesContainer GetAllItemsForTwoSuperLong(BaseItem firstItem, BaseItem secondItem)
        {
            var container = new MatchContainer(MatchType.SwapTwoSuperLong);
            container.Cells.Add(_field.GetCell(firstItem.Coords));
            container.Cells.Add(_field.GetCell(secondItem.Coords));
            container.Cells.AddRange(_field.Cells.Cast<Cell>().Where((cell) =>
                cell.Item != firstItem && cell.Item != secondItem));

            var matches = new MatchesContainer {Matches = {{0, container}}};

            return matches;
        }

        /// <summary>
        /// Scans the 9 by 9 grid for items of the given color that can compose a combination and
        /// are not under a hiding blocker; the swapped super's cell is the center, and the match
        /// sits under key 0.
        /// </summary>
        private MatchesContainer GetAllItemsSameColor(BaseItem center, ItemColor color)
        {
            var container =
                new MatchContainer(MatchType.SwapSuperLongAndNotSuperLong) {Center = _field.GetCell(center.Coords)};

            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 9; j++)
                {
                    var cell = _field.Cells[i, j];
                    if (cell.Item == null || !cell.Item.CanComposeCombination() || cell.IsUnderHidingBlocker())
                        continue;

                    var colorableItem = _field.Cells[i, j].Item.GetColorableProperty();
                    if (!colorableItem.CanMakeCombination)
                        continue;
                    if (colorableItem.Color == color)
                        container.Cells.Add(_field.Cells[i, j]);
                }
            }

            var matches = new MatchesContainer {Matches = {{0, container}}};

            return matches;
        }

        private MatchesContainer GetAllItemsSameColorAndChangeSuperType(BaseItem center, ItemColor color,
            SuperId superId)
        {
            // The result holds exactly one match under key 0, which the loop below reads.
            var container = GetAllItemsSameColor(center, color);

            foreach (var cell in container.Matches[0].Cells)
            {
                // Blocked or non-superable items stay in the match but keep their type.
                if (_field.GetCell(cell.Coords).IsUnderBlockers())
                    continue;

                var superable = cell.Item.GetSuperableProperty();

                if (superable == null)
                    continue;

                switch (superId)
                {
                    case SuperId.LongHorizontal:
                    case SuperId.LongVertical:
                        // For line types each item draws its own orientation, because Random.Range
                        // with int bounds returns 0 or 1. superId stays a line type after
                        // reassignment, so every later item draws again; Cross is applied
                        // unchanged.
                        superId = Random.Range(0, 2) == 0 ? SuperId.LongHorizontal : SuperId.LongVertical;
                        break;
                }
                
                superable.SetSuperType(superId, SuperTypeSetReason.ChangeInCombination);
            }

            return container;
        }

        private MatchesContainer GetSquareAndChangeSuperType(BaseItem center, SuperId superId)
        {
            // The cross's neighbors, without holes and out-of-field cells, become the match cells.
            var cells = GetSquare(center.Coords);

            var container = new MatchContainer(MatchType.Simple)
            {
                Center = _field.GetCell(center.Coords),
                Cells = cells
            };

            foreach (var cell in cells)
            {
                if (cell.IsUnderBlockers())
                {
                    continue;
                }

                if (cell.Item == null)
                {
                    continue;
                }

                var superable = cell.Item.GetSuperableProperty();
                // Only plain items are converted to the given line type; existing supers, blocked
                // cells and empty cells are left as they are.
                if (superable != null && superable.SuperId == SuperId.Simple)
                    superable.SetSuperType(superId, SuperTypeSetReason.ChangeInCombination);
            }

            var matches = new MatchesContainer {Matches = {{0, container}}};

            return matches;
        }

        private MatchesContainer GetDoubleSquare(BaseItem firstItem, BaseItem secondItem)
        {
            var matches = new MatchesContainer();
            var container = new MatchContainer(MatchType.Simple)
            {
                Center = _field.GetCell(firstItem.Coords),
                Cells = GetSquare(firstItem.Coords).Union(GetSquare(secondItem.Coords)).ToList()
            };

            matches.Matches.Add(0, container);

            return matches;
        }

        /// <summary>
        /// Returns up to eight cells around center that lie in the field and are not holes. For
        /// example, a center at column 0, row 0 skips column and row -1 and yields three cells.
        /// </summary>
        private List<Cell> GetSquare(Coords center)
        {
            var cells = new List<Cell>();
            for (var i = center.Column - 1; i <= center.Column + 1; i++)
            {
                if (!_field.IsCorrectCoord(i))
                    continue;
                for (var j = center.Row - 1; j <= center.Row + 1; j++)
                {
                    if (!_field.IsCorrectCoord(j))
                        continue;
                    var cell = _field.Cells[i, j];
                    if (cell.IsAnyHole() || cell.Coords == center)
                        continue;

                    cells.Add(cell);
                }
            }

            return cells;
        }

        /// <summary>
        /// Must run before each scan, because the fill passes treat an element with a null Item as
        /// free.
        /// </summary>
        private void ResetMatchesGrid()
        {
            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 9; j++)
                    _matchesGrid[i, j].Reset();
            }
        }

        /// <summary>
        /// Gives each run its own matchId and crossId and stores in each element the shared list of
        /// its run's elements. When a run meets an element owned by an earlier run, both runs'
        /// elements get the current crossId, and the shared element keeps its earlier matchId.
        /// Example: a red row at columns 2 to 4 of row 4 gets match 0. Red column 3 at rows 3 to 5
        /// gets match 1; on reaching (3,4) it marks (3,3) and the whole row with crossId 1, then
        /// marks (3,5) on adding it, so five elements share crossId 1.
        /// </summary>
        private void FillMatchesGridSimples(List<List<BaseItem>> matches, ref int matchId, ref int crossId)
        {
            foreach (var match in matches)
            {
                var crossWasSet = false;
                var tempMatches = new List<MatchesGridElement>();
                for (var i = 0; i < match.Count; i++)
                {
                    var item = match[i];
                    var element = _matchesGrid[item.Coords.Column, item.Coords.Row];
                    // Horizontal runs never share cells, so overlaps only appear while vertical
                    // runs are added.
                    if (element.Item == null)
                    {
                        // tempMatches is the same list object stored in each element, so items
                        // added later are visible through GridElements.
                        tempMatches.Add(element);
                        element.SetItem(item, MatchType.Simple, matchId, tempMatches);
                        if (crossWasSet)
                        {
                            element.SetCross(crossId);
                        }

                        continue;
                    }

                    foreach (var tempElement in tempMatches)
                    {
                        tempElement.SetCross(crossId);
                    }

                    foreach (var gridElement in element.GridElements)
                    {
                        gridElement.SetCross(crossId);
                    }

                    // Elements added after the crossing are marked as they are added.
                    crossWasSet = true;
                }

                matchId++;
                crossId++;
            }
        }

        /// <summary>
        /// Claims every run of five or more as SuperLong. If an element is already non-Simple,
        /// because a SuperLong in the other direction took it, the elements claimed in this attempt
        /// are reset, that item is removed from the run list itself, and the run is tried again.
        /// Below five items the loop stops. The removal changes the shared list that
        /// FillMatchesGridLongs reads later.
        /// </summary>
        private void FillMatchesGridSuperLongs(List<List<BaseItem>> matches, ref int matchId)
        {
            foreach (var match in matches)
            {
                bool needToBreak;
                do
                {
                    needToBreak = false;
                    if (match.Count < 5)
                        break;

                    var tempMatches = new List<MatchesGridElement>();
                    for (var i = 0; i < match.Count; i++)
                    {
                        var item = match[i];
                        var element = _matchesGrid[item.Coords.Column, item.Coords.Row];

                        if (element.MatchType == MatchType.Simple)
                        {
                            element.SetItem(item, MatchType.SuperLong, matchId);
                            tempMatches.Add(element);
                        }
                        else
                        {
                            foreach (var tempElement in tempMatches)
                            {
                                // Reset also clears Item; a retry sets these elements again only
                                // while the run still has at least five items.
                                tempElement.Reset();
                            }

                            match.RemoveAt(i);
                            needToBreak = true;
                            break;
                        }
                    }

                    // matchId advances only for a run that was fully claimed.
                    if (!needToBreak)
                        matchId++;
                } while (needToBreak);
            }
        }

        /// <summary>
        /// Claims runs of exactly four as LongHorizontal or LongVertical, depending on direction,
        /// and remembers each element's previous matchId. On meeting an element already taken by a
        /// SuperLong or a crossing shape, it restores the claimed elements to Simple with their old
        /// ids and drops the conflicting item from the run.
        /// </summary>
        private void FillMatchesGridLongs(List<List<BaseItem>> matches, ref int matchId, MatchDirection direction)
        {
            foreach (var match in matches)
            {
                bool needToBreak;
                do
                {
                    needToBreak = false;
                    // continue in a do-while jumps to the condition, which is false here, so the
                    // loop ends; after a removal the run has three items and also ends here.
                    if (match.Count != 4)
                        continue;

                    var matchType = direction == MatchDirection.Horizontal
                        ? MatchType.LongHorizontal
                        : MatchType.LongVertical;
                    var tempMatches = new List<MatchesGridElement>();
                    var previousMatchIds = new List<int>();
                    for (var i = 0; i < match.Count; i++)
                    {
                        var item = match[i];
                        var element = _matchesGrid[item.Coords.Column, item.Coords.Row];

                        if (element.MatchType == MatchType.Simple)
                        {
                            previousMatchIds.Add(element.MatchId);
                            element.SetItem(item, matchType, matchId);
                            tempMatches.Add(element);
                        }
                        else
                        {
                            for (var k = 0; k < tempMatches.Count; k++)
                            {
                                tempMatches[k].SetItem(tempMatches[k].Item, MatchType.Simple, previousMatchIds[k]);
                            }

                            match.RemoveAt(i);
                            needToBreak = true;
                            break;
                        }
                    }

                    if (!needToBreak)
                        matchId++;
                } while (needToBreak);
            }
        }

        /// <summary>
        /// Clears the visited marks, then flood-fills from each unvisited Simple element over
        /// crossing neighbors with the same color and crossId. A group of five or more becomes one
        /// Cross match with a new id; in the row-and-column example above, all five elements form
        /// one group.
        /// </summary>
        private void FillMatchesGridBombs(ref int matchId)
        {
            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 9; j++)
                {
                    _visitedElements[i, j] = false;
                }
            }
            
            for (var i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    var element = _matchesGrid[i, j];

                    if (element.Item == null || element.MatchType != MatchType.Simple ||
                        _visitedElements[element.Item.Coords.Column, element.Item.Coords.Row])
                    {
                        continue;
                    }

                    var adjacentElements = new List<MatchesGridElement>();
                    var matchColor = element.Item.GetColorableProperty().Color;
                    FindAdjacentItems(element, adjacentElements, matchColor, element.CrossId);

                    // Smaller groups keep their Simple type and ids, but their elements stay
                    // visited.
                    if (adjacentElements.Count >= 5)
                    {
                        foreach (var cross in adjacentElements)
                        {
                            cross.MatchId = matchId;
                            cross.MatchType = MatchType.Cross;
                        }

                        matchId++;
                    }
                }
            }
        }

        /// <summary>
        /// Recursive four-direction fill: an element is added and marked visited only if it is
        /// Simple, holds an item, matches the color, is a crossing and has the given crossId. The
        /// bounds 0 and 8 assume the 9 by 9 grid.
        /// </summary>
        private void FindAdjacentItems(MatchesGridElement element, List<MatchesGridElement> bombList,
            ItemColor matchColor, int crossId)
        {
            if (element.MatchType != MatchType.Simple || element.Item == null ||
                _visitedElements[element.Item.Coords.Column, element.Item.Coords.Row])
            {
                return;
            }

            if (element.Item.GetColorableProperty().Color != matchColor || !element.IsCross ||
                element.CrossId != crossId)
            {
                return;
            }

            var coords = element.Item.Coords;
            _visitedElements[coords.Column, coords.Row] = true;

            bombList.Add(element);

            if (coords.Column > 0)
            {
                FindAdjacentItems(_matchesGrid[coords.Column - 1, coords.Row], bombList, matchColor, crossId);
            }

            if (coords.Column < 8)
            {
                FindAdjacentItems(_matchesGrid[coords.Column + 1, coords.Row], bombList, matchColor, crossId);
            }

            if (coords.Row > 0)
            {
                FindAdjacentItems(_matchesGrid[coords.Column, coords.Row - 1], bombList, matchColor, crossId);
            }

            if (coords.Row < 8)
            {
                FindAdjacentItems(_matchesGrid[coords.Column, coords.Row + 1], bombList, matchColor, crossId);
            }
        }

        /// <summary>
        /// Adds each occupied element's cell to the match keyed by its matchId, with its current
        /// type; elements cleared by Reset are left out.
        /// </summary>
        private MatchesContainer CreateMatchesContainer()
        {
            var matchesContainer = new MatchesContainer();

            for (var i = 0; i < 9; i++)
            {
                for (var j = 0; j < 9; j++)
                {
                    var element = _matchesGrid[i, j];
                    if (element.Item == null)
                        continue;
                    var cell = _field.GetCell(element.Item.Coords);
                    matchesContainer.AddItemToMatch(element.MatchId, element.MatchType, cell);
                }
            }

            return matchesContainer;
        }

        /// <summary>
        /// For each match the center is the first cell, in list order, that holds either swapped
        /// item; otherwise it is the middle cell, e.g. index 2 of five. A center that is blocked,
        /// has no superable property or is already a super is replaced by the first unblocked
        /// Simple cell, if one exists. The center is then removed from Cells, so Cells holds only
        /// the other members.
        /// </summary>
        private void FindCentersInContainer(MatchesContainer container)
        {
            foreach (var pair in container.Matches)
            {
                foreach (var cell in pair.Value.Cells)
                {
                    if (pair.Value.Center == null && cell.Item == _secondSwapItem)
                    {
                        pair.Value.Center = cell;
                    }

                    if (pair.Value.Center == null && cell.Item == _firstSwapItem)
                    {
                        pair.Value.Center = cell;
                    }
                }

                if (pair.Value.Center == null)
                {
                    pair.Value.Center = pair.Value.Cells[pair.Value.Cells.Count / 2];
                }

                var item = pair.Value.Center.Item.GetSuperableProperty();
                if (item == null || _field.GetCell(pair.Value.Center.Coords).IsUnderBlockers() ||
                    item.SuperId != SuperId.Simple)
                {
                    foreach (var cell in pair.Value.Cells)
                    {
                        if (_field.GetCell(cell.Coords).IsUnderBlockers())
                            continue;
                        var superable = cell.Item.GetSuperableProperty();
                        if (superable != null && superable.SuperId == SuperId.Simple)
                        {
                            pair.Value.Center = cell;
                            break;
                        }
                    }
                }
                
                var centerSuperable = pair.Value.Center.Item.GetSuperableProperty();

                var isCenterSuper = centerSuperable != null && centerSuperable.SuperId != SuperId.Simple;
                var areLongVSupersNotDestroyable =  (pair.Value.MatchType == MatchType.LongVertical || pair.Value.MatchType == MatchType.LongHorizontal) && Are3OutOf4ItemsNotDestroyable(pair.Value.Cells.Select(c=>c.Item).ToList());
                // A super at the center, or a four-long line with exactly three indestructible
                // items, downgrades the match to Simple.
                if (isCenterSuper || areLongVSupersNotDestroyable)
                {
                    pair.Value.MatchType = MatchType.Simple;
                }

                pair.Value.Cells.Remove(pair.Value.Center);
            }
        }

        /// <summary>
        /// Order matters: later passes only claim elements still typed Simple, so five-long lines
        /// take precedence over crossing shapes, and crossing shapes over four-long lines.
        /// </summary>
        private MatchesContainer FindFiguresInMatches(List<List<BaseItem>> hMatches, List<List<BaseItem>> vMatches)
        {
            ResetMatchesGrid();
            var matchId = 0;
            var crossId = 0;

            FillMatchesGridSimples(hMatches, ref matchId, ref crossId);
            FillMatchesGridSimples(vMatches, ref matchId, ref crossId);
            FillMatchesGridSuperLongs(hMatches, ref matchId);
            FillMatchesGridSuperLongs(vMatches, ref matchId);
            FillMatchesGridBombs(ref matchId);
            FillMatchesGridLongs(hMatches, ref matchId, MatchDirection.Horizontal);
            FillMatchesGridLongs(vMatches, ref matchId, MatchDirection.Vertical);

            var matchesContainer = CreateMatchesContainer();
            FindCentersInContainer(matchesContainer);

            return matchesContainer;
        }

        /// <summary>
        /// Walks each row (Horizontal, Cells[j, i] with j as column) or each column and splits it
        /// into runs of one color. A cell that is empty, hidden by a blocker, unable to compose or
        /// ignored ends the current run, and a color change ends it and starts a new one. Example:
        /// red, red, red, green, green keeps the three reds as a match and drops the two greens at
        /// the line's end.
        /// </summary>
        private List<List<BaseItem>> FindInLineItems(MatchDirection direction)
        {
            var result = new List<List<BaseItem>>();

            // Any marks that no run is in progress; it is restored at every break and at each new
            // line.
            var itemColor = ItemColor.Any;
            Cell cell;
            for (var i = 0; i < 9; i++)
            {
                var match = new List<BaseItem>();

                for (var j = 0; j < 9; j++)
                {
                    switch (direction)
                    {
                        case MatchDirection.Horizontal:
                            cell = _field.Cells[j, i];
                            break;
                        case MatchDirection.Vertical:
                        default:
                            cell = _field.Cells[i, j];
                            break;
                    }

                    var item = cell.Item;

                    // Если в ячейке пусто или под ней блокер или предмет не может составить комбинацию
                    if (item == null || cell.IsUnderHidingBlocker() || !item.CanComposeCombination() ||
                        !item.GetColorableProperty().CanMakeCombination || IsItemIgnored(item))
                    {
                        AddMatchToCommonList(match, result);
                        itemColor = ItemColor.Any;
                        continue;
                    }

                    var colorable = item.GetColorableProperty();
                    if (colorable.Color != itemColor)
                    {
                        AddMatchToCommonList(match, result);
                        itemColor = colorable.Color;
                    }
                    
                    match.Add(item);
                }

                // Flushes the run that reaches the end of the line.
                AddMatchToCommonList(match, result);

                itemColor = ItemColor.Any;
            }

            return result;
        }

        /// <summary>
        /// Stores runs of three or more as a copy, because match is cleared and reused for the next
        /// run.
        /// </summary>
        private void AddMatchToCommonList(List<BaseItem> match, List<List<BaseItem>> matches)
        {
            if (match.Count >= 3)
            {
                matches.Add(match.ToList());
                IgnoreItemsIfAllAreNotDestroyable(match);
            }
            match.Clear();
        }

        private void IgnoreItemsIfAllAreNotDestroyable(List<BaseItem> combination)
        {
            if (AreAllItemsNotDestroyable(combination))
            {
                _ignoredItems.AddRange(combination);
            }
        }

        /// <summary>
        /// True only for exactly four items, exactly three of which cannot be destroyed in a
        /// combination; items without a colorable property are not counted.
        /// </summary>
        private bool Are3OutOf4ItemsNotDestroyable(List<BaseItem> match)
        {
            if (match.Count != 4)
            {
                return false;
            }

            var numberOfNotDestroyableItems = 0;
            foreach (var item in match)
            {
                var colorable = item.GetColorableProperty();
                if (colorable != null && !colorable.CanBeDestroyedInCombination)
                {
                    numberOfNotDestroyableItems++;
                }
            }

            return numberOfNotDestroyableItems == 3;
        }

        /// <summary>
        /// Items without a colorable property count as not destroyable, so an empty list or a list
        /// of only such items returns true.
        /// </summary>
        private bool AreAllItemsNotDestroyable(List<BaseItem> match)
        {
            var allAreNotDestroyable = true;
            foreach (var item in match)
            {
                var colorable = item.GetColorableProperty();
                if (colorable != null && colorable.CanBeDestroyedInCombination)
                {
                    allAreNotDestroyable = false;
                    break;
                }
            }

            return allAreNotDestroyable;
        }

        /// <summary>
        /// Linear search through every item ignored since the last ClearIgnoredItems.
        /// </summary>
        private bool IsItemIgnored(BaseItem item)
        {
            return _ignoredItems.Contains(item);
        }

        /// <summary>
        /// Reads the field's own dimensions instead of assuming 9 by 9, and skips blocked cells,
        /// empty cells and plain items.
        /// </summary>
        private List<Cell> GetAllSuperItems()
        {
            var superItems = new List<Cell>();
            var cells = _field.Cells;
            var width = cells.GetLength(0);
            var height = cells.GetLength(1);
            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < height; y++)
                {
                    var currentCell = cells[x, y];
                    if (currentCell.IsUnderBlockers()
                        || currentCell.Item == null)
                        continue;
                    var superableProperty = currentCell.Item.GetSuperableProperty();
                    if (superableProperty == null || superableProperty.SuperId == SuperId.Simple)
                    {
                        continue;
                    }

                    superItems.Add(currentCell);
                }
            }

            return superItems;
        }

        #endregion

        /// <summary>
        /// Scratch record of one grid cell's classification: owning item, match type and id, its
        /// run's elements, and whether it belongs to a crossing and with which crossId.
        /// </summary>
        private class MatchesGridElement
        {
            public BaseItem Item;
            public MatchType MatchType;
            public bool IsCross;
            /// <summary>
            /// All elements of the same plain run, shared by reference so a crossing can mark the
            /// whole run.
            /// </summary>
            public List<MatchesGridElement> GridElements;
            public int MatchId = -1;
            public int CrossId = -1;

            public void Reset()
            {
                Item = null;
                MatchId = -1;
                // Reset leaves the type as Simple, which the SuperLong and four-long passes treat
                // as claimable.
                MatchType = MatchType.Simple;
                GridElements = null;
                IsCross = false;
                CrossId = -1;
            }

            /// <summary>
            /// Leaves GridElements and the cross marks untouched.
            /// </summary>
            public void SetItem(BaseItem item, MatchType matchType, int matchId)
            {
                Item = item;
                MatchType = matchType;
                MatchId = matchId;
            }

            public void SetItem(BaseItem item, MatchType matchType, int matchId,
                List<MatchesGridElement> gridElements)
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
            Horizontal = 0,
            Vertical = 1
        }

        private enum MatchesGridElementState
        {
            Free = 0,
            InMatch = 1
        }
    }
}
