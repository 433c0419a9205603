/*
 * Spreads a blocker item across the field, one new piece per Execute call, onto a cell next to a
 * piece already on the board; subclasses only supply the item id and the item, event and handler
 * types. Execute first consumes the flag set by the damage dealer's OnItemDestroyed callback, and
 * if a piece of this kind was destroyed since the last call, that turn spreads nothing. Otherwise
 * it gathers all pieces, shuffles them and tries three searches in order: neighbouring super
 * items, then neighbours with task or score value, then any eligible neighbour. The new piece goes
 * on the first cell found and TEvent is published. Initialize must run before Execute for
 * destructions to be seen, and Dispose undoes both subscriptions.
 */
using Game_Legacy.Damage;
using Game_Legacy.GameField;
using Game_Legacy.Mechanics.Events.Sand;
using Game_Legacy.Tasks;
using Game_Legacy.Tasks.EventHandlers;
using Match3.Random;
using Match3.Models.Seasons.Levels;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Tasks;
using Scenes.Match3;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Scores;
using Scenes.Match3.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Utils.Extensions;

namespace Game_Legacy.Mechanics
{
    /// <summary>
    /// TItem is the class the pooled item is cast to, TEvent is created with new() and published on
    /// each spread, and TEventHandler is only registered with and removed from EventSubscriptions.
    /// </summary>
    public abstract class BaseSandMechanic<TItem, TEvent, TEventHandler> : BaseMechanic 
        where TItem : BaseItem 
        where TEvent : IEvent, new()
    {
        /// <summary>
        /// Serves as the blocker key searched for in each cell, as the kind of item spawned, and as
        /// the id matched against destroyed items.
        /// </summary>
        protected abstract ItemId ItemId { get; }

        /// <summary>
        /// Main items a piece may spread over; a target whose item is missing or not listed here is
        /// rejected by IsCellAvailableAsTarget.
        /// </summary>
        [NonSerialized] public List<ItemId> AvailableMainItems = new List<ItemId>
        {
            ItemId.Tile,
            ItemId.DownItem,
            ItemId.Rune,
            ItemId.Spirit,
            ItemId.Owl,
            ItemId.Medallion
        };

        /// <summary>
        /// Blockers allowed on a target cell; any other blocker makes the cell ineligible, and for
        /// Sand and Liana that includes the piece's own kind, which keeps a piece's own cell out of
        /// every search.
        /// </summary>
        [NonSerialized] public List<ItemId> AvailableLockItems = new List<ItemId>
        {
            ItemId.Cat,
            ItemId.Chain
        };
        
        /// <summary>
        /// A cell holding any of these substrates is never a target, so pieces do not spread onto
        /// spinner cells.
        /// </summary>
        [NonSerialized] public List<ItemId> DisabledSubstrateItems = new List<ItemId>
        {
            ItemId.SpinnerCell
        };


        private readonly IField _field;
        private readonly IItemsPool _itemsPool;
        private readonly IDamageDealer _damageDealer;
        private readonly ITasksManager _tasksManager;
        
        /// <summary>
        /// Set by OnItemDestroyed and cleared by the next Execute; several destructions before that
        /// call still skip only one spread.
        /// </summary>
        private bool _wasDestroyed;
        
        public BaseSandMechanic(IField field, IItemsPool itemsPool, IDamageDealer damageDealer, ITasksManager tasksManager)
        {
            _field = field;
            _itemsPool = itemsPool;
            _damageDealer = damageDealer;
            _tasksManager = tasksManager;
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            if (_wasDestroyed)
            {
                _wasDestroyed = false;
                IsCompleted = true;
                yield break;
            }
            
            var items = GetItems();
            items.Match3RandomShuffle();
            
            // Each search runs only if the previous one found nothing; with no pieces on the field
            // all three return null and nothing is spawned.
            var targetCell = FindTargetCoordsBySuperType(items);
            
            if (targetCell == null)
            {
                targetCell = FindTargetCoordsByTaskOrScore(items);
            }
            
            if (targetCell == null)
            {
                targetCell = FindTargetCoordsByTiles(items);
            }          
            
            if (targetCell != null)
            {
                // The new item is added as a blocker, so GetItems finds it on the next call and it
                // can spread in turn.
                var newItemData = new ItemModel(ItemId);
                var newItem = _itemsPool.GetItem(ItemId, newItemData, targetCell.Coords, ItemInitializationType.AtRuntime) as TItem;
                _field.AddAsBlocker(newItem, targetCell.Coords);
                EventPublisher.Publish(new TEvent());

                yield return new WaitForSeconds(0.2f);
            }

            IsCompleted = true;
        }

        public override void Initialize()
        {
            base.Initialize();
            _damageDealer.OnItemDestroyed += OnItemDestroyed;
            EventSubscriptions.Add<TEventHandler>();
        }

        public override void Dispose()
        {
            base.Dispose();
            _damageDealer.OnItemDestroyed -= OnItemDestroyed;
            EventSubscriptions.Remove<TEventHandler>();
        }

        private void OnItemDestroyed(BaseItem item)
        {
            if (item.ItemId != ItemId)
            {
                return;
            }
            
            _wasDestroyed = true;
        }

        /// <summary>
        /// Scans every cell of the two-dimensional Cells array and collects the blocker stored
        /// under ItemId, so at most one piece per cell.
        /// </summary>
        private List<TItem> GetItems()
        {
            var result = new List<TItem>();
            var cells = _field.Cells;

            var rows = cells.GetLength(0);
            var columns = cells.GetLength(1);

            for (var row = 0; row < rows; row++)
            {
                for (var column = 0; column < columns; column++)
                {
                    var cell = cells[row, column];
                    if (cell.Blockers.ContainsKey(ItemId))
                    {
                        result.Add(cell.Blockers[ItemId] as TItem);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Collects neighbour items that carry a super and picks one at random: long horizontal or
        /// vertical first, else Cross, else SuperLong; other super kinds are never chosen.
        /// </summary>
        private Cell FindTargetCoordsBySuperType(List<TItem> items)
        {
            var allTargetSupers = new List<BaseItem>();
            
            foreach (var item in items)
            {
                var itemCoords = item.Coords;
                
                // The outer index walks the piece's Column ±1 and the inner its Row ±1, matching
                // Cells[Column, Row], each value checked separately with IsCorrectCoord; for a
                // piece at Column 3, Row 4 this reaches (2,4), (4,4), (3,3), (3,5) and (3,4)
                // itself.
                for (var row = itemCoords.Column - 1; row <= itemCoords.Column + 1; row++)
                {
                    if (!_field.IsCorrectCoord(row))
                    {
                        continue;
                    }
                    for (var col = itemCoords.Row - 1; col <= itemCoords.Row + 1; col++)
                    {
                        if (!_field.IsCorrectCoord(col))
                        {
                            continue;
                        }
                        // Cells with Row 0 are never candidates, so a piece at Row 1 cannot spread
                        // to Row 0.
                        if (col == 0)
                        {
                            continue;
                        }
                        // Drops the four diagonal cells; the piece's own cell passes here and is
                        // rejected later by IsCellAvailableAsTarget.
                        if (row != itemCoords.Column && col != itemCoords.Row)
                        {
                            continue;
                        }

                        var neighbourCell = _field.Cells[row, col];

                        var edgeExists = _field.ContainsEdgesBetweenCoords(item.Coords, neighbourCell.Coords);

                        if (edgeExists)
                        {
                            continue;
                        }
                        
                        if (IsCellAvailableAsTarget(neighbourCell))
                        {
                            var superableProperty = neighbourCell.Item.GetSuperableProperty();
                            if (superableProperty != null && superableProperty.SuperId != SuperId.None)
                            {
                                // A super next to two pieces is added twice, doubling its chance
                                // in the random pick.
                                allTargetSupers.Add(neighbourCell.Item);
                            }
                        }
                    }
                }
            }

            var longSupers = allTargetSupers
                .Where(i => i.GetSuperableProperty().SuperId == SuperId.LongHorizontal 
                            || i.GetSuperableProperty().SuperId == SuperId.LongVertical).ToList();
            
            if (longSupers.Count == 0)
            {
                longSupers = allTargetSupers
                    .Where(i => i.GetSuperableProperty().SuperId == SuperId.Cross).ToList();
            }
            
            if (longSupers.Count == 0)
            {
                longSupers = allTargetSupers
                    .Where(i => i.GetSuperableProperty().SuperId == SuperId.SuperLong).ToList();
            }
            
            // Null means no super of a supported kind was adjacent.
            var targetCell = longSupers.Count > 0 ? _field.GetCell(longSupers[Match3Random.Range(0, longSupers.Count)].Coords) : null;

            return targetCell;
        }

        /// <summary>
        /// Fallback: every eligible neighbour is collected, twice when shared by two pieces, and
        /// one is picked at random.
        /// </summary>
        private Cell FindTargetCoordsByTiles(List<TItem> items)
        {
            var allTargetTiles = new List<Coords>();
            
            foreach (var item in items)
            {
                var itemCoords = item.Coords;
                
                for (var row = itemCoords.Column - 1; row <= itemCoords.Column + 1; row++)
                {
                    if (!_field.IsCorrectCoord(row))
                    {
                        continue;
                    }
                    for (var col = itemCoords.Row - 1; col <= itemCoords.Row + 1; col++)
                    {
                        if (!_field.IsCorrectCoord(col))
                        {
                            continue;
                        }
                        if (col == 0)
                        {
                            continue;
                        }
                        if (row != itemCoords.Column && col != itemCoords.Row)
                        {
                            continue;
                        }

                        var neighbourCell = _field.Cells[row, col];

                        var edgeExists = _field.ContainsEdgesBetweenCoords(item.Coords, neighbourCell.Coords);

                        if (edgeExists)
                        {
                            continue;
                        }
                        
                        if (IsCellAvailableAsTarget(neighbourCell))
                        {
                            allTargetTiles.Add(neighbourCell.Coords);
                        }
                    }
                }
            }

            var targetCell = allTargetTiles.Count > 0 ? _field.GetCell(allTargetTiles[Match3Random.Range(0, allTargetTiles.Count)]) : null;

            return targetCell;
        }

        /// <summary>
        /// Splits eligible neighbours into cells holding something an active task needs and cells
        /// with any non-plain content; task cells win outright, and the cell with the highest
        /// GetSumOfScoresForCell total is taken from the winning list.
        /// </summary>
        private Cell FindTargetCoordsByTaskOrScore(List<TItem> items)
        {
            var allTargetTasks = new List<Cell>();
            var allTargetScores = new List<Cell>();
            
            foreach (var item in items)
            {
                var itemCoords = item.Coords;
                
                for (var row = itemCoords.Column - 1; row <= itemCoords.Column + 1; row++)
                {
                    if (!_field.IsCorrectCoord(row))
                    {
                        continue;
                    }
                    for (var col = itemCoords.Row - 1; col <= itemCoords.Row + 1; col++)
                    {
                        if (!_field.IsCorrectCoord(col))
                        {
                            continue;
                        }
                        if (col == 0)
                        {
                            continue;
                        }
                        if (row != itemCoords.Column && col != itemCoords.Row)
                        {
                            continue;
                        }

                        var neighbourCell = _field.Cells[row, col];

                        var edgeExists = _field.ContainsEdgesBetweenCoords(item.Coords, neighbourCell.Coords);

                        if (edgeExists)
                        {
                            continue;
                        }

                        if (IsCellAvailableAsTarget(neighbourCell))
                        {
                            var isContainsTask = IsCellContainsTask(neighbourCell);

                            if (isContainsTask)
                            {
                                allTargetTasks.Add(neighbourCell);
                            }
                            else
                            {
                                // A plain unmarked Tile with no substrates or blockers lands in
                                // neither list and is left for FindTargetCoordsByTiles; IsMark is
                                // read only for a Tile in a cell with no substrates or blockers.
                                if (neighbourCell.Item.ItemId != ItemId.Tile
                                    || neighbourCell.Substrates.Count != 0
                                    || neighbourCell.Blockers.Count != 0
                                    || (neighbourCell.Item as MarkedItem).IsMark)
                                {
                                    allTargetScores.Add(neighbourCell);
                                }
                            }
                        }
                    }
                }
            }

            var targetCells = allTargetTasks.Count > 0 ? allTargetTasks : allTargetScores;
            var targetCell = targetCells.Count > 0 ? targetCells.MaxBy(GetSumOfScoresForCell) : null;

            return targetCell;
        }

        /// <summary>
        /// Checks the main item's task type, then the Mark task for a marked Tile, then substrate
        /// and blocker keys, skipping each later group once a match is found.
        /// </summary>
        private bool IsCellContainsTask(Cell cell)
        {
            var isInTask = false;

            if (cell.Item != null)
            {
                isInTask = _tasksManager.IsInTask(cell.Item.ItemId.ToTaskType());

                if (!isInTask && cell.Item.ItemId == ItemId.Tile && (cell.Item as MarkedItem).IsMark)
                {
                    isInTask = _tasksManager.IsInTask(TaskId.Mark);
                }
            }

            if (!isInTask)
            {
                foreach (var substrate in cell.Substrates)
                {
                    isInTask |= _tasksManager.IsInTask(substrate.Key.ToTaskType());
                }
            }
            
            if (!isInTask)
            {
                foreach (var blocker in cell.Blockers)
                {
                    isInTask |= _tasksManager.IsInTask(blocker.Key.ToTaskType());
                }
            }

            return isInTask;
        }

        /// <summary>
        /// A cell qualifies only with a main item listed in AvailableMainItems, every blocker in
        /// AvailableLockItems and no substrate in DisabledSubstrateItems; empty blocker and
        /// substrate sets pass.
        /// </summary>
        private bool IsCellAvailableAsTarget(Cell cell)
        {
            if (cell.Item == null ||
                !AvailableMainItems.Contains(cell.Item.ItemId) ||
                cell.Blockers.Values.ToList().FirstOrDefault(c => !AvailableLockItems.Contains(c.ItemId)) != null ||
                cell.Substrates.Values.Any(c => DisabledSubstrateItems.Contains(c.ItemId)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Adds one ScoreConstants entry for the item, its mark, and each substrate and blocker
        /// key; an entry with Points 10 and PointsIfInTask 30 adds 30 while its task is active and
        /// 10 otherwise, and PointsIfInTask -1 always adds Points.
        /// </summary>
        private int GetSumOfScoresForCell(Cell cell)
        {
            var result = 0;
            var cellScores = new List<Score>();
            
            if (cell.Item != null)
            {
                cellScores.Add(ScoreConstants.Scores.FirstOrDefault(s => s.ItemId == cell.Item.ItemId));

                if (cell.Item.ItemId == ItemId.Tile && (cell.Item as MarkedItem).IsMark)
                {
                    cellScores.Add(ScoreConstants.Scores.FirstOrDefault(s => s.ItemId == ItemId.Mark));
                }
            }

            foreach (var substrate in cell.Substrates)
            {
                cellScores.Add(ScoreConstants.Scores.FirstOrDefault(s => s.ItemId == substrate.Key));
            }
            
            foreach (var blocker in cell.Blockers)
            {
                cellScores.Add(ScoreConstants.Scores.FirstOrDefault(s => s.ItemId == blocker.Key));
            }
            
            // FirstOrDefault yields null for ids missing from ScoreConstants.Scores, and these are
            // dropped before summing.
            cellScores.RemoveAll(s => s == null);
            
            foreach (var score in cellScores)
            {
                var value = score.PointsIfInTask != -1 && _tasksManager.IsInTask(score.ItemId.ToTaskType()) 
                    ? score.PointsIfInTask 
                    : score.Points;
                result += value;
            }

            return result;
        }
    }
}
