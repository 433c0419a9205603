/*
 * Turns a set of detected matches into damage on the field. CoDealDamage resets per-pass state and
 * builds one DestroyGroup per match, expanding super items into nested groups for their blast
 * pattern and collecting orthogonal neighbours for near damage, then starts every group on the
 * view. Cell nodes reach the field through DealDamageToNode, subscribed to DamageNodeSignal, while
 * group nodes are played by DamagePatternSelector. _itemsToDamageCount rises for every item
 * expected to be hit while groups are built and falls in ItemDamaged as each ItemDamagedSignal
 * arrives; when it reaches zero the caller's callback runs after a short delay. _damagedCells
 * stops any cell from being claimed by two nodes in one pass.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Scenes.Match3.Fields;
using UnityEngine;
using Zenject;
using Game_Legacy.Damage.Matches.DestroyGroups.NodeDestroy;
using Game_Legacy.Damage.Signals;
using Game_Legacy.GameField;
using Game_Legacy.GameField.Signals;
using Game_Legacy.Hint;
using Game_Legacy.Matches;
using Scenes.Match3.Items.Components.Supers;
using Utils.Extensions.Coroutines;
using Game;
using Game.Damage;
using Game.Damage.Signals;
using Game.Field.Signals;
using Game.Hint;
using Game.Field;

namespace Game_Legacy.Damage
{
    /// <summary>
    /// Bound by DamageInstaller through its interfaces, so the container calls Initialize and
    /// Dispose.
    /// </summary>
    public class DamageDealer : IDamageDealer, IInitializable, IDisposable
    {
        /// <summary>
        /// Invoked with each item reported destroyed, before it is removed from the field and
        /// returned to the pool.
        /// </summary>
        public Action<BaseItem> OnItemDestroyed { get; set; }

        public bool IsDestroying
        {
            get { return _isDestroying; }
            private set { _isDestroying = value; }
        }

        /// <summary>
        /// How a cell affects a line sweep in GetHorizontalLine and GetVerticalLine: NoBlock lets
        /// the line pass, Block stops it without damaging the cell, BlockAndDamageCurrent stops it
        /// but still includes the cell.
        /// </summary>
        public enum BlockDestroyResult
        {
            NoBlock,
            Block,
            BlockAndDamageCurrent
        }


        private readonly Game_Legacy.GameField.IField _field;
        private readonly IItemsPool _itemsPool;

        private readonly DamageView _view;
        private readonly DamagePatternSelector _damagePatternSelector;

        private readonly HintController _hintController;
        private ItemDamagedSignal _itemDamagedSignal;

        private readonly Game_Legacy.GameField.Signals.FieldChangedSignal _fieldChangedSignal;
        private readonly FieldGeneration.FieldGenerator _fieldGenerator;
        private DamageNodeSignal _damageNodeSignal;

        /// <summary>
        /// Cells already assigned to a node in the current pass, indexed [Column, Row]; recreated
        /// at the start of each pass. Sized to the 9x9 board that the scanning loops in this class
        /// assume.
        /// </summary>
        private bool[,] _damagedCells = new bool[9, 9];
        /// <summary>
        /// Orthogonal neighbours of matched cells that receive only near damage; a cell is taken
        /// out of this list once a node claims it.
        /// </summary>
        private List<Cell> _cellsForNearDamage = new List<Cell>();

        private DestroyData _destroyData;
        private Action _callback;
        private bool _isDestroying;
        /// <summary>
        /// Number of item damage reports still expected in this pass; ItemDamaged fires the
        /// callback when it falls to zero.
        /// </summary>
        private int _itemsToDamageCount;

        /// <summary>
        /// Subscribes both signal handlers; Dispose must remove both, or they would keep running
        /// after the dealer is gone.
        /// </summary>
        public void Initialize()
        {
            _damageNodeSignal += DealDamageToNode;
            _itemDamagedSignal += ItemDamaged;
        }

        public void Dispose()
        {
            _damageNodeSignal -= DealDamageToNode;
            _itemDamagedSignal -= ItemDamaged;
        }

        public DamageDealer(Game_Legacy.GameField.IField field, IItemsPool itemsPool, DamageView view,
            DamagePatternSelector damagePatternSelector,
            HintController hintController, DamageNodeSignal damageNodeSignal, ItemDamagedSignal itemDamagedSignal,
            FieldChangedSignal fieldChangedSignal, Game_Legacy.FieldGeneration.FieldGenerator fieldGenerator)
        {
            _field = field;
            _itemsPool = itemsPool;
            _view = view;
            _damagePatternSelector = damagePatternSelector;
            _hintController = hintController;
            _damageNodeSignal = damageNodeSignal;
            _itemDamagedSignal = itemDamagedSignal;
            _fieldChangedSignal = fieldChangedSignal;
            _fieldGenerator = fieldGenerator;
        }

        /// <summary>
        /// Entry point for one damage pass. callback runs once every expected damage report has
        /// arrived, not when this coroutine ends.
        /// </summary>
        public IEnumerator CoDealDamage(MatchesContainer container, Action callback)
        {
            _hintController.StopHint();
            _fieldChangedSignal.Fire();
            IsDestroying = true;
            _callback = callback;
            // All per-pass state is reset here, so a pass started while another is running
            // replaces the earlier pass's callback and counts.
            _destroyData = new DestroyData();
            _itemsToDamageCount = 0;
            _damagedCells = new bool[9, 9];
            _cellsForNearDamage.Clear();

            // Groups are built in match order, so an earlier match claims shared cells first and
            // later matches skip them.
            foreach (var combinationInfo in container.Matches)
            {
                AddMatchToList(combinationInfo.Value);
            }

            // Near cells are counted only after all matches are processed, because building later
            // groups can still remove cells from the near list.
            _itemsToDamageCount += _cellsForNearDamage.Count;

            yield return CoDealDamage().Execute(_view);
        }

        /// <summary>
        /// Handler for ItemDamagedSignal. Each report consumes one expected damage; a destroyed
        /// item is announced, removed from the field at once, and released to the pool only after
        /// releaseDelay seconds.
        /// </summary>
        private void ItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay = 0f)
        {
            _itemsToDamageCount--;
            if (isDestroyed)
            {
                if (OnItemDestroyed != null)
                {
                    OnItemDestroyed.Invoke(item);
                }

                _field.RemoveItem(item);

                _view.StartCoroutine(CoReleaseItem(item, releaseDelay));
            }

            // Equality test: the callback starts only when the count lands exactly on zero.
            if (_itemsToDamageCount == 0)
            {
                _view.StartCoroutine(InvokeCallback());
            }
        }

        /// <summary>
        /// Handler for DamageNodeSignal: a cell node damages its cell with the group's destroy
        /// type, a group node plays its whole pattern as a separate coroutine.
        /// </summary>
        public void DealDamageToNode(DestroyNode node, DestroyGroupType destroyGroupType)
        {
            if (node.NodeType == DestroyNodeType.Cell)
            {
                _field.Damage(node.Cell, destroyGroupType);
            }
            else
            {
                _view.StartCoroutine(CoDealDamageToGroup(node.Group));
            }
        }


        private IEnumerator CoReleaseItem(BaseItem item, float delay)
        {
            yield return new WaitForSeconds(delay);
            _itemsPool.ReleaseItem(item);
        }

        /// <summary>
        /// When a group targets a super type (only move-to-center groups do), the recorded item is
        /// converted before the pattern selector damages the group's nodes.
        /// </summary>
        private IEnumerator CoDealDamageToGroup(DestroyGroup group)
        {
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

            yield return _view.StartCoroutine(_damagePatternSelector.CoSelectPatternAndDealDamage(group));
        }


        /// <summary>
        /// Applies near damage to every collected neighbour, then starts all groups at once without
        /// waiting on them; completion is tracked only through the counter.
        /// </summary>
        private IEnumerator CoDealDamage()
        {
            _cellsForNearDamage.ForEach(c => { _field.DamageAsNear(c.Coords); });

            _destroyData.Groups.ForEach(c =>
            {
                _view.StartCoroutine(CoDealDamageToGroup(c));
            });

            yield break;
        }

        /// <summary>
        /// Converts the center item of a move-to-center match into a super instead of destroying
        /// it. The item's entry added to the counter when it was claimed is taken back, except that
        /// a cell under blockers keeps one entry; everything else at that coordinate is then
        /// damaged.
        /// </summary>
        private void ChangeSuperTypeForItem(BaseItem item, SuperId superId)
        {
            // A null item returns without changing the counter.
            if (item == null)
            {
                return;
            }

            var superableProperty = item.GetSuperableProperty();
            if (superableProperty == null)
            {
                _itemsToDamageCount--;
                return;
            }

            superableProperty.SetSuperType(superId, SuperTypeSetReason.ChangeInCombination);
            _itemsToDamageCount--;
            if (_field.GetCell(item.Coords).IsUnderBlockers())
            {
                _itemsToDamageCount++;
            }

            _field.DamageAllExceptItem(item.Coords);
        }

        /// <summary>
        /// Maps each match type to the group it produces; an unknown type is logged and produces no
        /// group.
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
        /// Other, post-win and line bonus matches damage only their listed cells: no center, no
        /// near damage, though super items among them still expand.
        /// </summary>
        private void AddOtherCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperId.Simple, DestroyGroupType.Simple);

            combinationInfo.Cells.ForEach(c => { AddItemToGroup(c, destroyGroup, false, false, false); });

            _destroyData.Groups.Add(destroyGroup);
        }

        private void AddPostWinCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperId.Simple, DestroyGroupType.Simple);

            combinationInfo.Cells.ForEach(c => { AddItemToGroup(c, destroyGroup, false, false, false); });

            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Same as the other match kinds except that the group uses the LineTopDown destroy type.
        /// </summary>
        private void AddLineBonusCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperId.Simple, DestroyGroupType.LineTopDown);

            combinationInfo.Cells.ForEach(c => { AddItemToGroup(c, destroyGroup, false, false, false); });

            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Simple match: center and cells become plain nodes (super items still expand) and each
        /// one adds its neighbours to near damage.
        /// </summary>
        private void AddSimpleCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperId.Simple, DestroyGroupType.Simple);
            AddItemToGroup(combinationInfo.Center, destroyGroup, false, true, false);

            combinationInfo.Cells.ForEach(c => { AddItemToGroup(c, destroyGroup, false, true, false); });

            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Match that creates a super: the center item is recorded for conversion to the matching
        /// SuperId and the other cells are damaged with near damage. Example: a LongHorizontal
        /// match gives a group targeting SuperId.LongHorizontal, and CoDealDamageToGroup converts
        /// the center before damaging the rest.
        /// </summary>
        private void AddMoveToCenterCombinationToDestroyGroup(MatchType combinationType,
            MatchContainer combinationInfo)
        {
            SuperId superType = SuperId.Simple;
            switch (combinationType)
            {
                case MatchType.Cross:
                    superType = SuperId.Cross;
                    break;
                case MatchType.LongHorizontal:
                    superType = SuperId.LongHorizontal;
                    break;
                case MatchType.LongVertical:
                    superType = SuperId.LongVertical;
                    break;
                case MatchType.SuperLong:
                    superType = SuperId.SuperLong;
                    break;
            }

            var destroyGroup = new DestroyGroup(superType, DestroyGroupType.MoveToCenter);
            AddItemToGroup(combinationInfo.Center, destroyGroup, true, true, false);

            combinationInfo.Cells.ForEach(c => { AddItemToGroup(c, destroyGroup, false, true, false); });

            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Swap of a SuperLong with another item: the center is added with asSimple so it does not
        /// expand into its own pattern, while the listed cells still can.
        /// </summary>
        private void AddSuperLongCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperId.Simple, DestroyGroupType.SuperLong);
            AddItemToGroup(combinationInfo.Center, destroyGroup, false, false, true);

            combinationInfo.Cells.ForEach(c => { AddItemToGroup(c, destroyGroup, false, false, false); });

            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Swap of two SuperLongs: every listed cell is added with asSimple, so nothing expands.
        /// </summary>
        private void AddTwoSuperLongCombinationToDestroyGroup(MatchContainer combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperId.Simple, DestroyGroupType.TwoSuperLong);

            combinationInfo.Cells.ForEach(c => { AddItemToGroup(c, destroyGroup, false, false, true); });

            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Adds one cell to group. asChangingSuperType records the cell's item as the one to
        /// convert, getNear collects its orthogonal neighbours for near damage, and asSimple forces
        /// a plain cell node even for a super item.
        /// </summary>
        private void AddItemToGroup(Cell cell, DestroyGroup group, bool asChangingSuperType, bool getNear,
            bool asSimple)
        {
            if (cell.IsEmpty())
            {
                return;
            }

            // Neighbours are collected before the claimed check, so a cell already claimed by an
            // earlier match still spreads near damage; a cell under blockers spreads none.
            if (getNear && !_field.GetCell(cell.Coords).IsUnderBlockers())
            {
                AddNearItemsToList(GetCross(cell.Coords));
            }

            if (_damagedCells[cell.Coords.Column, cell.Coords.Row])
            {
                return;
            }

            // The item to convert gets no node of its own; it is marked claimed and counted so
            // ChangeSuperTypeForItem can balance the count.
            if (asChangingSuperType)
            {
                group.ItemChangedSuperType = cell.Item;
                _damagedCells[cell.Coords.Column, cell.Coords.Row] = true;
                _cellsForNearDamage.Remove(cell);
                _itemsToDamageCount += cell.CountItemsToDamage();
            }
            else
            {
                var node = new DestroyNode();
                if (asSimple)
                {
                    AddItemToNode(cell, node);
                }
                else if (cell.IsUnderBlockers())
                {
                    AddItemToNode(cell, node);
                }
                else if (cell.Item != null)
                {
                    var superableProperty = cell.Item.GetSuperableProperty();
                    // A super item becomes a nested group node for its blast pattern. The
                    // recursive call with asSimple true adds the super's own cell first as a plain
                    // node, which keeps it from re-entering this switch; pattern cells are added
                    // without asSimple, so supers they reach expand further, and _damagedCells
                    // keeps a chain from revisiting a cell.
                    if (superableProperty != null)
                    {
                        switch (superableProperty.SuperId)
                        {
                            case SuperId.Simple:
                                AddItemToNode(cell, node);
                                break;
                            case SuperId.LongHorizontal:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperId.Simple,
                                    DestroyGroupType.HorizontalLineFromCenter);
                                AddItemToGroup(cell, node.Group, false, false, true);
                                // The line includes the super's own cell, which is skipped here as
                                // already claimed.
                                GetHorizontalLine(cell.Item).ForEach(c =>
                                {
                                    AddItemToGroup(c, node.Group, false, false, false);
                                });
                                break;
                            case SuperId.LongVertical:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperId.Simple, DestroyGroupType.VerticalLineFromCenter);
                                AddItemToGroup(cell, node.Group, false, false, true);
                                GetVerticalLine(cell.Item).ForEach(c =>
                                {
                                    AddItemToGroup(c, node.Group, false, false, false);
                                });
                                break;
                            case SuperId.Cross:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperId.Simple, DestroyGroupType.CrossExplosion);
                                AddItemToGroup(cell, node.Group, false, false, true);
                                GetSquare(cell.Item).ForEach(c => { AddItemToGroup(c, node.Group, false, false, false); });
                                break;
                            case SuperId.SuperLong:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperId.Simple, DestroyGroupType.SuperLong);
                                AddItemToGroup(cell, node.Group, false, false, true);
                                // Targets items of the color returned by the field generator, not
                                // the color of the super item.
                                var sameColorCells = GetSameColor(_fieldGenerator.GetRandomizedColor())
                                    .Select(item => _field.GetCell(item.Coords)).ToList();
                                sameColorCells.ForEach(c =>
                                {
                                    AddItemToGroup(c, node.Group, false, false, false);
                                });
                                break;
                        }
                    }
                    else
                    {
                        AddItemToNode(cell, node);
                    }
                }
                else
                {
                    AddItemToNode(cell, node);
                }

                // AddItemToNode leaves Cell unset when the cell was already claimed; such a node
                // is dropped instead of being added empty.
                if (node.NodeType == DestroyNodeType.Cell && node.Cell == null)
                {
                    return;
                }

                group.Nodes.Add(node);
            }
        }

        /// <summary>
        /// Keeps only neighbours that hold an item and are neither claimed nor already listed, so
        /// each cell is queued for near damage at most once.
        /// </summary>
        private void AddNearItemsToList(List<Cell> nearItems)
        {
            _cellsForNearDamage.AddRange(nearItems.Where(x =>
                x.Item != null && !_damagedCells[x.Coords.Column, x.Coords.Row] && !_cellsForNearDamage.Contains(x)));
        }

        /// <summary>
        /// Claims the cell for the node and counts its items; an already claimed cell is left
        /// untouched, so the caller sees a node with no cell. A claimed cell is also taken out of
        /// near damage so it is not hit twice.
        /// </summary>
        private void AddItemToNode(Cell cell, DestroyNode node)
        {
            if (_damagedCells[cell.Coords.Column, cell.Coords.Row])
            {
                return;
            }

            node.NodeType = DestroyNodeType.Cell;
            node.Cell = cell;
            _damagedCells[cell.Coords.Column, cell.Coords.Row] = true;
            _itemsToDamageCount += cell.CountItemsToDamage();
            if (_cellsForNearDamage.Contains(cell))
            {
                _cellsForNearDamage.Remove(cell);
            }
        }

        /// <summary>
        /// Waits 0.2 seconds after the last damage report before clearing IsDestroying and running
        /// the pass's callback.
        /// </summary>
        private IEnumerator InvokeCallback()
        {
            yield return new WaitForSeconds(0.2f);
            IsDestroying = false;
            if (_callback != null)
            {
                _callback.Invoke();
            }
        }

        /// <summary>
        /// Returns up to four orthogonal neighbours of center that lie on the board: the 3x3 loop
        /// skips diagonals and the center. Example: center (0,0) gives (1,0) and (0,1).
        /// </summary>
        private List<Cell> GetCross(Coords center)
        {
            var cells = new List<Cell>();
            for (int j = center.Column - 1; j <= center.Column + 1; j++)
            {
                if (!_field.IsCorrectCoord(j))
                {
                    continue;
                }

                for (int k = center.Row - 1; k <= center.Row + 1; k++)
                {
                    if (!_field.IsCorrectCoord(k))
                    {
                        continue;
                    }

                    if (j != center.Column && k != center.Row)
                    {
                        continue;
                    }

                    var cell = _field.Cells[j, k];
                    if (cell.Coords == center)
                    {
                        continue;
                    }

                    cells.Add(cell);
                }
            }

            return cells;
        }

        /// <summary>
        /// Scans the whole 9x9 board for items of the given color, skipping empty cells, cells
        /// under a hiding blocker and items that cannot form combinations.
        /// </summary>
        private List<BaseItem> GetSameColor(Scenes.Match3.Items.ItemColor color)
        {
            var sameColorItems = new List<BaseItem>();
            for (int j = 0; j < 9; j++)
            {
                for (int k = 0; k < 9; k++)
                {
                    if (_field.Cells[j, k].Item == null || _field.Cells[j, k].IsUnderHidingBlocker() ||
                        !_field.Cells[j, k].Item.CanComposeCombination())
                    {
                        continue;
                    }

                    var colorableProperty = _field.Cells[j, k].Item.GetColorableProperty();
                    if (colorableProperty.Color == color)
                    {
                        sameColorItems.Add(_field.Cells[j, k].Item);
                    }
                }
            }

            return sameColorItems;
        }

        /// <summary>
        /// Returns up to eight cells around the item, skipping off-board positions, missing cells,
        /// holes and the item's own cell.
        /// </summary>
        private List<Cell> GetSquare(BaseItem item)
        {
            var cells = new List<Cell>();

            for (int j = item.Coords.Column - 1; j <= item.Coords.Column + 1; j++)
            {
                if (!_field.IsCorrectCoord(j))
                {
                    continue;
                }

                for (int k = item.Coords.Row - 1; k <= item.Coords.Row + 1; k++)
                {
                    if (!_field.IsCorrectCoord(k))
                    {
                        continue;
                    }

                    var cell = _field.Cells[j, k];
                    if (cell == null)
                    {
                        continue;
                    }

                    if (cell.IsAnyHole() || cell.Coords == item.Coords)
                    {
                        continue;
                    }

                    cells.Add(cell);
                }
            }

            return cells;
        }

        /// <summary>
        /// Scans the item's row left to right, skipping holes. A blocking cell left of the item
        /// discards everything collected so far, and one at or right of it ends the scan;
        /// BlockAndDamageCurrent cells are kept in both cases. Example: item at column 4, wall at
        /// 2, unblocked rune at 6: columns 0 and 1 are added then cleared at 2, columns 3 to 5 are
        /// added, 6 is added and the scan stops, giving 3, 4, 5, 6.
        /// </summary>
        private List<Cell> GetHorizontalLine(BaseItem item)
        {
            var cells = new List<Cell>();
            for (int j = 0; j < 9; j++)
            {
                var curCell = _field.Cells[j, item.Coords.Row];
                if (curCell.IsAnyHole())
                {
                    continue;
                }

                var blockDestroyResult = IsItemBlockLineDestroy(curCell);
                if (blockDestroyResult == BlockDestroyResult.NoBlock)
                {
                    cells.Add(curCell);
                }
                else
                {
                    if (curCell.Coords.Column < item.Coords.Column)
                    {
                        cells.Clear();
                        if (blockDestroyResult == BlockDestroyResult.BlockAndDamageCurrent)
                        {
                            cells.Add(curCell);
                        }
                    }
                    else
                    {
                        if (blockDestroyResult == BlockDestroyResult.BlockAndDamageCurrent)
                        {
                            cells.Add(curCell);
                        }

                        break;
                    }
                }
            }

            return cells;
        }

        /// <summary>
        /// Same sweep as GetHorizontalLine along the item's column, comparing rows instead of
        /// columns.
        /// </summary>
        private List<Cell> GetVerticalLine(BaseItem item)
        {
            var cells = new List<Cell>();
            for (int j = 0; j < 9; j++)
            {
                var curCell = _field.Cells[item.Coords.Column, j];
                if (curCell.IsAnyHole())
                {
                    continue;
                }

                var blockDestroyResult = IsItemBlockLineDestroy(curCell);
                if (blockDestroyResult == BlockDestroyResult.NoBlock)
                {
                    cells.Add(curCell);
                }
                else
                {
                    if (curCell.Coords.Row < item.Coords.Row)
                    {
                        cells.Clear();
                        if (blockDestroyResult == BlockDestroyResult.BlockAndDamageCurrent)
                        {
                            cells.Add(curCell);
                        }
                    }
                    else
                    {
                        if (blockDestroyResult == BlockDestroyResult.BlockAndDamageCurrent)
                        {
                            cells.Add(curCell);
                        }

                        break;
                    }
                }
            }

            return cells;
        }

        /// <summary>
        /// An empty cell never blocks. A rune not under blockers stops the line but is itself
        /// damaged; a wall blocker, or a skull that is the cell's only blocker, stops the line
        /// without damaging the cell.
        /// </summary>
        private BlockDestroyResult IsItemBlockLineDestroy(Cell cell)
        {
            var item = cell.Item;
            if (item == null)
            {
                return BlockDestroyResult.NoBlock;
            }

            if (item.ItemId == Scenes.Match3.Items.ItemId.Rune && !cell.IsUnderBlockers())
            {
                return BlockDestroyResult.BlockAndDamageCurrent;
            }

            if (cell.Blockers.ContainsKey(Scenes.Match3.Items.ItemId.Wall) ||
                (cell.Blockers.ContainsKey(Scenes.Match3.Items.ItemId.Skull) &&
                 cell.Blockers.Count == 1))
            {
                return BlockDestroyResult.Block;
            }

            return BlockDestroyResult.NoBlock;
        }
    }
}
