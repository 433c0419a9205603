/*
 * Turns a set of matches into damage groups and damage nodes, runs them through the pattern
 * system, and reports when everything has been damaged. CoDealDamage(container, callback) resets
 * the per-run state, builds one group per match through AddMatchToList and the recursive
 * AddItemToGroup, then near-damages the collected neighbours and starts each group. The shared
 * state is a 9x9 damaged-cell grid that stops a cell being claimed twice, a list of neighbours for
 * near damage, and a pending-damage counter. Every damage report comes back through
 * OnItemHasBeenDamaged, and when the counter reaches zero the controls lock is lifted and the
 * callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Match3.ControlsLocking;
using Match3.Damage.Patterns;
using Match3.Damage.Signals;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items;
using Match3.Items.Components.Supers;
using Match3.Items.Main;
using Match3.Items.Properties;
using Match3.ColorsRandomization;
using Match3.Matches;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Items.Signals;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using UnityEngine;

namespace Match3.Damage
{
    using IColorable = global::Match3.Items.Properties.IColorable;
    using ISuperable = global::Match3.Items.Properties.ISuperable;
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    /// <summary>
    /// One instance holds the state of a single damage run, so calling CoDealDamage again resets
    /// the grid, list and counter even if an earlier run has not finished.
    /// </summary>
    public class Damager
    {
        private readonly Field _field;
        private readonly DamagePatternsManager _damagePatternsManager;
        private readonly ColorsRandomizator _colorsRandomizator;
        private readonly ItemHasBeenDestroyed _itemHasBeenDestroyed;
        private readonly DamageProcessHasBeenStarted _damageProcessHasBeenStarted;
        private readonly ReleaseItemAfterDelay _releaseItemAfterDelay;


        /// <summary>
        /// Holds the top-level groups built from the current matches; it is replaced at the start
        /// of each run.
        /// </summary>
        private DamageData _damageData;

        private Action _callback;
        private bool _isDestroying;

        /// <summary>
        /// Number of damage reports still expected. Direct targets add their CountItemsToDamage,
        /// each near-damage cell adds one, and OnItemHasBeenDamaged subtracts one per report. The
        /// run ends only when the counter is exactly zero, so every unit added must be matched by
        /// one report.
        /// </summary>
        private int _itemsToDamageCount;
        /// <summary>
        /// Indexed [column, row] on a 9x9 board. A true entry means the cell already belongs to a
        /// node or is a super-changing centre, which stops duplicates and stops supers that hit
        /// each other from looping.
        /// </summary>
        private bool[,] _damagedCells = new bool[9, 9];
        /// <summary>
        /// Neighbours of matched cells that get the weaker near damage; a cell leaves this list as
        /// soon as it is claimed for direct damage.
        /// </summary>
        private readonly List<Cell> _cellsForNearDamage = new List<Cell>();



        public Damager(Field field, ColorsRandomizator colorsRandomizator, DamagePatternsManager damagePatternsManager, 
            ItemHasBeenDestroyed itemHasBeenDestroyed, DamageProcessHasBeenStarted damageProcessHasBeenStarted, ReleaseItemAfterDelay releaseItemAfterDelay)
        {
            _field = field;
            _colorsRandomizator = colorsRandomizator;
            _damagePatternsManager = damagePatternsManager;
            _itemHasBeenDestroyed = itemHasBeenDestroyed;
            _damageProcessHasBeenStarted = damageProcessHasBeenStarted;
            _releaseItemAfterDelay = releaseItemAfterDelay;
        }

        /// <summary>
        /// Entry point for resolving one set of matches. The started signal and the lock come
        /// first, so input is blocked before any state changes, and the callback is kept until
        /// OnItemHasBeenDamaged sees the counter reach zero.
        /// </summary>
        public IEnumerator CoDealDamage(MatchesContainer container, Action callback)
        {
            _damageProcessHasBeenStarted.Fire();
            ControlsLocker.AddLockSource(ControlsLockSource.Damaging);
            _callback = callback;

            _damageData = new DamageData();
            _itemsToDamageCount = 0;

            // A fresh grid for each run, so cells claimed in an earlier run can be damaged again.
            _damagedCells = new bool[9, 9];
            _cellsForNearDamage.Clear();

            foreach (var combination in container.Matches)
            {
                AddMatchToList(combination.Value);
            }
            // Near cells are counted only after all matches are processed, because AddItemToNode
            // and the super-changing branch remove cells from the list while groups are built.
            // Example: three matched cells reporting 1 each, plus two neighbours left in the list,
            // give a counter of 5.
            _itemsToDamageCount += _cellsForNearDamage.Count;

            yield return CoDealDamage().Execute();
        }

        /// <summary>
        /// Shared callback handed to cells and patterns for every damage report. A destroyed item
        /// is released after the given delay and then announced. The check is for exactly zero, so
        /// the run only ends when the reports match the count.
        /// </summary>
        private void OnItemHasBeenDamaged(IItem item, bool isDestroyed, float releaseDelay = 0)
        {
            _itemsToDamageCount--;

            if (isDestroyed)
            {
                _releaseItemAfterDelay.Fire(item, releaseDelay);
                _itemHasBeenDestroyed.Fire(item);
            }

            if (_itemsToDamageCount == 0)
            {
                InvokeCallback().Execute();
            }
        }

        /// <summary>
        /// Hook for patterns: a Cell node is damaged directly with the shared callback, while a
        /// Group node, which is a super item that was hit, starts its own group, so supers can set
        /// off chains.
        /// </summary>
        public void DealDamageToNode(DamageNode node)
        {
            if (node.NodeType == DamageNodeType.Cell)
            {
                node.Cell.DirectDamage(OnItemHasBeenDamaged);
            }
            else
            {
                CoDealDamageToGroup(node.Group).Execute();
            }
        }

        private IEnumerator CoDealDamageToGroup(DamageGroup group)
        {
            // A non-Simple target means the group came from a move-to-centre match whose centre
            // item must first become that super; the change also damages the centre cell's other
            // contents before the pattern runs.
            if (group.TargetSuperId != SuperId.Simple)
            {
                switch (group.TargetSuperId)
                {
                    case SuperId.LongHorizontal:
                    case SuperId.LongVertical:
                    case SuperId.Cross:
                    case SuperId.SuperLong:
                        ChangeSuperTypeForItem(group.ItemChangedSuperType, group.TargetSuperId);
                        break;
                    default:
                        Debug.LogError("No implementation for " + group.TargetSuperId);
                        break;
                }
            }



            // The pattern chosen by the group type carries out the damage on the group's nodes.
            yield return _damagePatternsManager.CoDealDamage(group).Execute();
        }

        private IEnumerator CoDealDamage()
        {
            // Near damage is sent first, to the field's current cell at each stored position.
            _cellsForNearDamage.ForEach(c => { _field.GetCell(c.Coords).NearDamage(OnItemHasBeenDamaged); });

            // Each top-level group is started through CoDealDamageToGroup; this coroutine does not
            // yield on them.
            _damageData.Groups.ForEach(c => { CoDealDamageToGroup(c).Execute(); });

            yield break;
        }

        /// <summary>
        /// Turns the centre item of a move-to-centre match into a super. When the centre was
        /// claimed it added its CountItemsToDamage units. One unit is removed here for the item
        /// itself, which stays on the board. Under blockers that unit is added back, so the net
        /// change is zero, and DamageAllExceptItem then damages the rest of the cell with the
        /// shared callback. A null item changes nothing, and a non-superable item only removes its
        /// unit.
        /// </summary>
        private void ChangeSuperTypeForItem(IItem item, SuperId superId)
        {
            if (item == null) return;
            if (!(item is ISuperable superableItem))
            {
                _itemsToDamageCount--;
                return;
            }

            superableItem.SetSuperId(superId, SuperIdChangingReason.ChangeInCombination);
            _itemsToDamageCount--;
            if (_field.GetCell(item.Coords).IsUnderBlockers())
                _itemsToDamageCount++;
            _field.DamageAllExceptItem(item.Coords, OnItemHasBeenDamaged);
        }

        /// <summary>
        /// Picks a group builder by match type; an unknown type is only logged, so it adds no group
        /// and no count.
        /// </summary>
        private void AddMatchToList(MatchContainer match)
        {
            switch (match.MatchType)
            {
                case MatchType.Simple:
                    AddSimpleCombinationToDestroyGroup(match);
                    break;
                case MatchType.Cross:
                case MatchType.LongHorizontal:
                case MatchType.LongVertical:
                case MatchType.SuperLong:
                    AddMoveToCenterCombinationToDestroyGroup(match.MatchType, match);
                    break;
                case MatchType.SwapSuperLongAndNotSuperLong:
                    AddSuperLongCombinationToDestroyGroup(match);
                    break;
                case MatchType.SwapTwoSuperLong:
                    AddTwoSuperLongCombinationToDestroyGroup(match);
                    break;
                case MatchType.LineBonus:
                    AddLineBonusCombinationToDestroyGroup(match);
                    break;
                case MatchType.PostWin:
                    AddPostWinCombinationToDestroyGroup(match);
                    break;
                case MatchType.Other:
                    AddOtherCombinationToDestroyGroup(match);
                    break;
                default:
                    Debug.LogError("No implementation for " + match.MatchType);
                    break;
            }
        }

        /// <summary>
        /// Other and post-win matches damage their cells with no near damage, and any super among
        /// those cells still fires.
        /// </summary>
        private void AddOtherCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DamageGroup(SuperId.Simple, DamageGroupType.Simple);

            combinationInfo.Cells.ForEach(c => AddItemToGroup(c, destroyGroup, false, false, false));

            _damageData.Groups.Add(destroyGroup);
        }

        private void AddPostWinCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DamageGroup(SuperId.Simple, DamageGroupType.Simple);

            combinationInfo.Cells.ForEach(c => AddItemToGroup(c, destroyGroup, false, false, false));

            _damageData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Built like the other and post-win cases, but run with the top-down line pattern.
        /// </summary>
        private void AddLineBonusCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DamageGroup(SuperId.Simple, DamageGroupType.LineTopDown);

            combinationInfo.Cells.ForEach(c => AddItemToGroup(c, destroyGroup, false, false, false));

            _damageData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// A plain match: the centre and every cell spread near damage to their orthogonal
        /// neighbours. If the centre also appears in Cells, the grid drops the second copy, and the
        /// near list filters out repeated neighbours.
        /// </summary>
        private void AddSimpleCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DamageGroup(SuperId.Simple, DamageGroupType.Simple);

            AddItemToGroup(combinationInfo.Center, destroyGroup, false, true, false);
            combinationInfo.Cells.ForEach(c => AddItemToGroup(c, destroyGroup, false, true, false));

            _damageData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Maps the match type to the super the centre becomes; any other type leaves Simple, which
        /// CoDealDamageToGroup treats as no change.
        /// </summary>
        private void AddMoveToCenterCombinationToDestroyGroup(MatchType combinationType, MatchContainer combinationInfo)
        {
            var superId = SuperId.Simple;
            switch (combinationType)
            {
                case MatchType.Cross:
                    superId = SuperId.Cross;
                    break;
                case MatchType.LongHorizontal:
                    superId = SuperId.LongHorizontal;
                    break;
                case MatchType.LongVertical:
                    superId = SuperId.LongVertical;
                    break;
                case MatchType.SuperLong:
                    superId = SuperId.SuperLong;
                    break;
            }
            var destroyGroup = new DamageGroup(superId, DamageGroupType.MoveToCenter);


            // The centre is not a damage node. It is stored as the group's ItemChangedSuperType
            // and marked damaged, so later cells cannot claim it.
            AddItemToGroup(combinationInfo.Center, destroyGroup, true, true, false);

            combinationInfo.Cells.ForEach(c => AddItemToGroup(c, destroyGroup, false, true, false));

            _damageData.Groups.Add(destroyGroup);
        }


        /// <summary>
        /// Swap of a super-long with another item: the centre is added as simple so its own super
        /// effect does not fire again, while the other cells can still trigger theirs.
        /// </summary>
        private void AddSuperLongCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DamageGroup(SuperId.Simple, DamageGroupType.SuperLong);


            AddItemToGroup(combinationInfo.Center, destroyGroup, false, false, true);

            combinationInfo.Cells.ForEach(c => AddItemToGroup(c, destroyGroup, false, false, false));


            _damageData.Groups.Add(destroyGroup);
        }

        private void AddTwoSuperLongCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DamageGroup(SuperId.Simple, DamageGroupType.TwoSuperLong);


            // Both swapped cells are added as simple, so neither starts a nested super-long group.
            combinationInfo.Cells.ForEach(c => AddItemToGroup(c, destroyGroup, false, false, true));

            _damageData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Recursive core of group building. getNear offers the orthogonal neighbours for near
        /// damage, asChangingSuperType reserves the cell as the centre of a new super, and asSimple
        /// forces plain damage. Otherwise a super in the cell becomes a Group node: its first node
        /// is the super's own cell, and the cells it hits come after. Those cells pass through this
        /// method again, so any supers they hold start their own groups.
        /// </summary>
        private void AddItemToGroup(Cell cell, DamageGroup group, bool asChangingSuperType, bool getNear, bool asSimple)
        {
            if (cell.IsEmpty()) return;

            // Neighbours are gathered before the duplicate check, so an already claimed cell still
            // spreads near damage; cells under blockers spread none.
            if (getNear && !_field.GetCell(cell.Coords).IsUnderBlockers())
            {
                AddNearItemsToList(GetCross(cell.Coords));
            }

            if (_damagedCells[cell.Coords.Column, cell.Coords.Row])
            {
                return;
            }

            if (asChangingSuperType)
            {
                group.ItemChangedSuperType = cell.Item;

                _damagedCells[cell.Coords.Column, cell.Coords.Row] = true;
                // Removing it from the near list keeps the cell from being damaged and counted
                // twice.
                _cellsForNearDamage.Remove(cell);

                _itemsToDamageCount += cell.CountItemsToDamage();
            }
            else
            {
                var node = new DamageNode();

                if (asSimple)
                {
                    AddItemToNode(cell, node);
                }
                else if (cell.IsUnderBlockers())
                {
                    AddItemToNode(cell, node);
                }
                else if (cell.Item is ISuperable superable)
                {
                    switch (superable.SuperId)
                    {
                        case SuperId.Simple:
                            AddItemToNode(cell, node);
                            break;
                        case SuperId.LongHorizontal:
                            node.NodeType = DamageNodeType.Group;
                            node.Group = new DamageGroup(SuperId.Simple, DamageGroupType.HorizontalLineFromCenter);
                            // Adding the super's own cell first as simple marks it damaged and
                            // makes it Nodes[0], which DamagePatternsManager reads as the line
                            // centre. The row scan then skips that cell because it is already
                            // claimed.
                            AddItemToGroup(cell, node.Group, false, false, true);
                            GetHorizontalLine(cell.Item).ForEach(c => AddItemToGroup(c, node.Group, false, false, false));
                            break;
                        case SuperId.LongVertical:
                            node.NodeType = DamageNodeType.Group;
                            node.Group = new DamageGroup(SuperId.Simple, DamageGroupType.VerticalLineFromCenter);
                            AddItemToGroup(cell, node.Group, false, false, true);
                            GetVerticalLine(cell.Item).ForEach(c => AddItemToGroup(c, node.Group, false, false, false));
                            break;
                        case SuperId.Cross:
                            node.NodeType = DamageNodeType.Group;
                            node.Group = new DamageGroup(SuperId.Simple, DamageGroupType.CrossExplosion);
                            AddItemToGroup(cell, node.Group, false, false, true);
                            // Cross hits the up to eight cells around it.
                            GetSquare(cell.Item).ForEach(c => AddItemToGroup(c, node.Group, false, false, false));
                            break;
                        case SuperId.SuperLong:
                            node.NodeType = DamageNodeType.Group;
                            node.Group = new DamageGroup(SuperId.Simple, DamageGroupType.SuperLong);
                            AddItemToGroup(cell, node.Group, false, false, true);
                            // The colour comes from the randomizer, not from the item, and every
                            // visible colourable item of that colour that is not a super-long is
                            // targeted.
                            GetSameColor(_colorsRandomizator.GetRandomizedColor()).Select(item => _field.GetCell(item.Coords)).ToList()
                                .ForEach(c => AddItemToGroup(c, node.Group, false, false, false));
                            break;
                    }
                }
                else
                {
                    AddItemToNode(cell, node);
                }

                // A Cell-type node that got no cell is dropped, so groups never hold an empty cell
                // node.
                if (node.NodeType == DamageNodeType.Cell && node.Cell == null)
                {
                    return;
                }

                group.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Keeps only cells that have an item, are not yet claimed and are not already listed.
        /// </summary>
        private void AddNearItemsToList(List<Cell> nearItems)
        {
            _cellsForNearDamage.AddRange(nearItems
                .Where(x => x.Item != null && !_damagedCells[x.Coords.Column, x.Coords.Row] && !_cellsForNearDamage.Contains(x)));
        }

        /// <summary>
        /// Makes the node a direct hit on the cell, once. Claiming the cell adds its
        /// CountItemsToDamage to the counter and removes it from the near list, so the same cell is
        /// never both near-damaged and directly damaged.
        /// </summary>
        private void AddItemToNode(Cell cell, DamageNode node)
        {
            if (_damagedCells[cell.Coords.Column, cell.Coords.Row]) return;

            node.NodeType = DamageNodeType.Cell;
            node.Cell = cell;

            _damagedCells[cell.Coords.Column, cell.Coords.Row] = true;

            _itemsToDamageCount += cell.CountItemsToDamage();

            if (_cellsForNearDamage.Contains(cell))
            {
                _cellsForNearDamage.Remove(cell);
            }
        }

        /// <summary>
        /// Runs after a 0.2 second wait; the lock is removed before the callback is invoked.
        /// </summary>
        private IEnumerator InvokeCallback()
        {
            yield return new WaitForSeconds(0.2f);
            ControlsLocker.RemoveLockSource(ControlsLockSource.Damaging);

            _callback?.Invoke();
        }

        /// <summary>
        /// Returns the up to four orthogonal neighbours: the 3x3 loop skips cells where both column
        /// and row differ from the centre. For centre (4,4) this gives (3,4), (4,3), (4,5) and
        /// (5,4); positions for which the field returns null are left out.
        /// </summary>
        private List<Cell> GetCross(Coords center)
        {
            var cells = new List<Cell>();

            for (var column = center.Column - 1; column <= center.Column + 1; column++)
            {
                for (var row = center.Row - 1; row <= center.Row + 1; row++)
                {
                    if (column != center.Column && row != center.Row) continue;

                    var cell = _field.GetCell(column, row);

                    if (cell == null || cell.Coords == center)
                    {
                        continue;
                    }

                    cells.Add(cell);
                }
            }

            return cells;
        }

        /// <summary>
        /// Scans the whole 9x9 board, skipping cells under a hiding blocker, items that are not
        /// colourable, and super-long items.
        /// </summary>
        private List<IItem> GetSameColor(ItemColor color)
        {
            var items = new List<IItem>();

            for (var column = 0; column < 9; column++)
            {
                for (var row = 0; row < 9; row++)
                {
                    var cell = _field.GetCell(column, row);

                    if (cell == null || cell.Item == null || cell.IsUnderHidingBlocker()) continue;

                    if (!cell.Item.IsColorable || (cell.Item.IsSuperable && ((ISuperable)cell.Item).SuperId == SuperId.SuperLong))
                        continue;

                    if (_field.Cells[column, row].Item is IColorable colorable && colorable.Color == color)
                    {
                        items.Add((IItem)_field.Cells[column, row].Item);
                    }
                }
            }

            return items;
        }

        /// <summary>
        /// The 3x3 block around the item without its centre, skipping holes and null cells.
        /// </summary>
        private List<Cell> GetSquare(IItem item)
        {
            var items = new List<Cell>();

            for (var column = item.Coords.Column - 1; column <= item.Coords.Column + 1; column++)
            {
                for (var row = item.Coords.Row - 1; row <= item.Coords.Row + 1; row++)
                {
                    var cell = _field.GetCell(column, row);

                    if (cell == null || cell.IsHole() || cell.Coords == item.Coords)
                    {
                        continue;
                    }

                    items.Add(cell);
                }
            }

            return items;
        }

        /// <summary>
        /// Row cells a horizontal super hits, scanned from left to right. A blocker left of the
        /// item clears everything gathered so far, because it shields those cells. A blocker at or
        /// right of the item ends the scan. In both cases a BlockAndDamageCurrent blocker is
        /// included itself. Example: with the item at column 4, a wall at 2 and an unblocked rune
        /// at 6, the result is columns 3, 4, 5 and 6.
        /// </summary>
        private List<Cell> GetHorizontalLine(IItem item)
        {
            var cells = new List<Cell>();

            for (var column = 0; column < 9; column++)
            {
                var cell = _field.GetCell(column, item.Coords.Row);

                if (cell == null || cell.IsHole())
                {
                    continue;
                }

                var blockDamageResult = IsItemBlockLineDestroy(cell);

                if (blockDamageResult == BlockDamageResult.NoBlock)
                {
                    cells.Add(cell);
                    continue;
                }

                if (cell.Coords.Column < item.Coords.Column)
                {
                    cells.Clear();

                    if (blockDamageResult == BlockDamageResult.BlockAndDamageCurrent)
                    {
                        cells.Add(cell);
                    }

                    continue;
                }

                if (blockDamageResult == BlockDamageResult.BlockAndDamageCurrent)
                {
                    cells.Add(cell);
                }

                break;
            }

            return cells;
        }

        /// <summary>
        /// Same rule along the item's column, scanning from row 0 upward; a blocker in a lower row
        /// index than the item clears the list.
        /// </summary>
        private List<Cell> GetVerticalLine(IItem item)
        {
            var cells = new List<Cell>();
            
            for (var row = 0; row < 9; row++)
            {
                var cell = _field.GetCell(item.Coords.Column, row);

                if (cell == null || cell.IsHole())
                {
                    continue;
                }

                var blockDamageResult = IsItemBlockLineDestroy(cell);



                if (blockDamageResult == BlockDamageResult.NoBlock)
                {
                    cells.Add(cell);
                    continue;
                }

                if (cell.Coords.Row < item.Coords.Row)
                {
                    cells.Clear();

                    if (blockDamageResult == BlockDamageResult.BlockAndDamageCurrent)
                    {
                        cells.Add(cell);
                    }

                    continue;
                }

                if (blockDamageResult == BlockDamageResult.BlockAndDamageCurrent)
                {
                    cells.Add(cell);
                }

                break;
            }

            return cells;
        }


        /// <summary>
        /// Decides how a cell affects a line. A cell with no item never blocks, whatever its
        /// blockers. A rune not under blockers stops the line but is hit itself, while a rune under
        /// blockers falls through to the blocker check. A wall, or a skull that is the cell's only
        /// blocker, stops the line without being hit.
        /// </summary>
        private static BlockDamageResult IsItemBlockLineDestroy(Cell cell)
        {
            var mainItem = cell.Item;

            if (mainItem == null)
            {
                return BlockDamageResult.NoBlock;
            }

            if (mainItem.ItemId == ItemId.Rune)
            {
                if (!cell.IsUnderBlockers())
                {
                    return BlockDamageResult.BlockAndDamageCurrent;
                }
            }

            if (cell.Blockers.ContainsKey(ItemId.Wall) || (cell.Blockers.ContainsKey(ItemId.Skull) && cell.Blockers.Count == 1))
            {
                return BlockDamageResult.Block;
            }

            return BlockDamageResult.NoBlock;
        }



        private enum BlockDamageResult
        {
            NoBlock,
            Block,
            BlockAndDamageCurrent
        }
    }
}
