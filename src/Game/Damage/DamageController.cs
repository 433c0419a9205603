/*
 * Turns matched combinations into damage on the field and tracks when all of it has finished.
 * Destroy resets per-pass state and builds one DestroyGroup per combination, expanding super items
 * into nested groups of line, square or same-colour targets. It then counts the damage reports to
 * expect and starts every group at once. Damage runs through the field model and
 * DamagePatternsController, and results return as DamageNodeSignal and ItemDamagedSignal events
 * handled here. Each report lowers the pending count, and the stored callback runs shortly after
 * the count reaches zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Combinations;
using Game.Damage.Signals;
using Game.Field;
using Game.Field.Signals;
using Game.Hint;
using UnityEngine;
using Zenject;

namespace Game.Damage
{
    public class DamageController : IDamageController, IInitializable, IDisposable
    {
        /// <summary>
        /// Outcome of a line blast meeting a cell: NoBlock lets the line pass, Block stops it at
        /// that cell, and BlockAndDamageCurrent stops it but still hits that cell's item.
        /// </summary>
        public enum BlockDestroyResult
        {
            NoBlock,
            Block,
            BlockAndDamageCurrent
        }

        /// <summary>
        /// Invoked with each destroyed item before the item is removed from the field model and
        /// released to the pool.
        /// </summary>
        public Action<BaseItem> OnItemDestroyed { get; set; }

        /// <summary>
        /// True from the start of Destroy until just before the completion callback runs.
        /// </summary>
        public bool IsDestroying
        {
            get { return _isDestroying; }
            private set { _isDestroying = value; }
        }

        private readonly IFieldModel _fieldModel;

        private readonly IItemsPool _itemsPool;

        private readonly DamageView _view;

        private readonly DamagePatternsController _damagePatternsController;

        private readonly HintController _hintController;

        private readonly ItemsPriority _itemsPriority;

        private readonly ItemDamagedSignal _itemDamagedSignal;

        private readonly FieldChangedSignal.Trigger _fieldChangedSignal;

        private DamageNodeSignal _damageNodeSignal;

        private DestroyData _destroyData;

        /// <summary>
        /// Completion callback of the current pass; only the latest Destroy call's callback is
        /// kept.
        /// </summary>
        private Action _callback;

        private bool _isDestroying;

        /// <summary>
        /// Pending damage reports for the current pass; ItemDamaged decrements it, and the callback
        /// is scheduled when it reaches zero.
        /// </summary>
        private int _itemsToDamageCount;

        /// <summary>
        /// Items already claimed for direct damage in this pass; checked before any item is added,
        /// so no item is damaged or counted twice.
        /// </summary>
        private List<BaseItem> _alreadyDamageItems = new List<BaseItem>();

        /// <summary>
        /// Substrate items found under damaged cells; only its Count is read, to size the pending
        /// total.
        /// </summary>
        private List<BaseItem> _alreadyDamageBackItems = new List<BaseItem>();

        /// <summary>
        /// Orthogonal neighbours of matched items that get near damage; an item is taken out again
        /// once it is claimed for direct damage.
        /// </summary>
        private List<BaseItem> _itemsForNearDamage = new List<BaseItem>();

        public DamageController(IFieldModel fieldModel, IItemsPool itemsPool, DamageView view,
            DamagePatternsController damagePatternsController, HintController hintController,
            ItemsPriority itemsPriority, DamageNodeSignal damageNodeSignal,
            ItemDamagedSignal itemDamagedSignal, FieldChangedSignal.Trigger fieldChangedSignal
        )
        {
            _fieldModel = fieldModel;
            _itemsPool = itemsPool;
            _view = view;
            _damagePatternsController = damagePatternsController;
            _hintController = hintController;
            _itemsPriority = itemsPriority;
            _damageNodeSignal = damageNodeSignal;
            _itemDamagedSignal = itemDamagedSignal;
            _fieldChangedSignal = fieldChangedSignal;
        }

        /// <summary>
        /// Handlers are attached here and detached in Dispose with the same method groups, so the
        /// two must stay paired.
        /// </summary>
        public void Initialize()
        {
            _damageNodeSignal.Event += DamageNode;
            _itemDamagedSignal.Event += ItemDamaged;
        }

        public void Dispose()
        {
            _damageNodeSignal.Event -= DamageNode;
            _itemDamagedSignal.Event -= ItemDamaged;
        }

        /// <summary>
        /// The per-pass lists are cleared first because the builders use them for de-duplication.
        /// The pending count can only be taken after every combination has been turned into groups.
        /// The coroutine ends once the groups are started, not finished; completion is signalled
        /// through the callback.
        /// </summary>
        public IEnumerator Destroy(CombinationsContainer container, Action callback)
        {
            _hintController.StopHint();
            _fieldChangedSignal.Fire();
            IsDestroying = true;
            _callback = callback;
            _destroyData = new DestroyData();
            _itemsToDamageCount = 0;
            _alreadyDamageItems.Clear();
            _itemsForNearDamage.Clear();
            _alreadyDamageBackItems.Clear();
            foreach (KeyValuePair<CombinationType, List<CombinationInfo>> combination in container.Combinations)
            {
                combination.Value.ForEach(combinationInfo => { AddCombinationToList(combination.Key, combinationInfo); });
            }

            // Each entry across the three lists is expected to produce one ItemDamaged report; for
            // example, 5 claimed items, 2 near items and 1 substrate give 8.
            // ChangeSuperTypeForItem adjusts this for an item that is converted instead of
            // damaged.
            _itemsToDamageCount = _alreadyDamageItems.Count + _itemsForNearDamage.Count + _alreadyDamageBackItems.Count;
            yield return _view.StartCoroutine(DealDamage());
        }

        /// <summary>
        /// Handler for ItemDamagedSignal. A destroyed item is announced and removed from the field
        /// model at once, then returned to the pool after releaseDelay seconds by a coroutine run
        /// on the view.
        /// </summary>
        private void ItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay = 0)
        {
            _itemsToDamageCount--;
            if (isDestroyed)
            {
                if (OnItemDestroyed != null)
                    OnItemDestroyed.Invoke(item);

                _fieldModel.RemoveItem(item);
                _view.StartCoroutine(ReleaseItemCoroutine(item, releaseDelay));
            }

            // Completion is checked on every report, destroyed or not, so items that survive their
            // damage also count toward finishing.
            if (_itemsToDamageCount == 0)
            {
                _view.StartCoroutine(InvokeCallback());
            }
        }

        /// <summary>
        /// Handler for DamageNodeSignal. An item node damages its substrate back items first and
        /// then the item's cell with the given group type. A group node, such as a super item's
        /// explosion, runs as its own DamageGroup coroutine.
        /// </summary>
        public void DamageNode(DestroyNode node, DestroyGroupType destroyGroupType)
        {
            if (node.NodeType == DestroyNodeType.Item)
            {
                foreach (BaseItem backItem in node.BackItems)
                {
                    _fieldModel.DamageBackItem(backItem);
                }

                _fieldModel.Damage(node.Item.Coords, destroyGroupType);
            }
            else
            {
                _view.StartCoroutine(DamageGroup(node.Group));
            }
        }

        private IEnumerator ReleaseItemCoroutine(BaseItem item, float delay)
        {
            yield return new WaitForSeconds(delay);
            _itemsPool.ReleaseItem(item);
        }

        /// <summary>
        /// Converts the group's marked item into TargetSuperType when the group has a target,
        /// damages the group's substrates, then waits for DamagePatternsController to play the
        /// pattern. Nested groups built for super items always target Simple, so they skip the
        /// conversion.
        /// </summary>
        private IEnumerator DamageGroup(DestroyGroup group)
        {
            if (group.TargetSuperType != SuperType.Simple)
            {
                switch (group.TargetSuperType)
                {
                    case SuperType.LongHorizontal:
                    case SuperType.LongVertical:
                    case SuperType.Cross:
                    case SuperType.SuperLong:
                        ChangeSuperTypeForItem(group.ItemChangedSuperType, group.TargetSuperType);
                        break;

                    default:
                        Debug.LogError("No implementation for " + group.TargetSuperType);
                        break;
                }
            }

            foreach (BaseItem backItem in group.BackItems)
            {
                _fieldModel.DamageBackItem(backItem);
            }

            yield return _view.StartCoroutine(_damagePatternsController.DealDamage(group));
        }

        /// <summary>
        /// Near damage is applied before any group starts. Groups are started without waiting for
        /// each other, so all patterns play at the same time and this coroutine ends at once.
        /// </summary>
        private IEnumerator DealDamage()
        {
            _itemsForNearDamage.ForEach(c =>
            {
                _fieldModel.DamageAsNear(c.Coords);
            });

            _destroyData.Groups.ForEach(c =>
            {
                _view.StartCoroutine(DamageGroup(c));
            });

            yield break;
        }

        /// <summary>
        /// The marked item was counted once in _alreadyDamageItems but is converted rather than
        /// damaged, so its expected report is cancelled. If its cell is under blockers, the count
        /// is restored and the cell is damaged as Simple instead. A null item means the center was
        /// already claimed elsewhere and never counted, so nothing changes.
        /// </summary>
        private void ChangeSuperTypeForItem(BaseItem item, SuperType superType)
        {
            if (item == null) return;
            var superable = item.GetSuperableProperty();
            if (superable == null)
            {
                _itemsToDamageCount--;
            }
            else
            {
                superable.SetSuperType(superType, SuperTypeSetReason.ChangeInCombination);
                _itemsToDamageCount--;
                if (_fieldModel.GetCell(item.Coords).IsUnderBlockers())
                {
                    _itemsToDamageCount++;
                    _fieldModel.Damage(item.Coords, DestroyGroupType.Simple);
                }
            }
        }

        /// <summary>
        /// Routes each combination kind to the builder for its group shape; every builder appends
        /// exactly one group to _destroyData.
        /// </summary>
        private void AddCombinationToList(CombinationType combinationType, CombinationInfo combinationInfo)
        {
            switch (combinationType)
            {
                case CombinationType.Simple:
                    AddSimpleCombinationToDestroyGroup(combinationInfo);
                    break;

                case CombinationType.Cross:
                case CombinationType.LongHorizontal:
                case CombinationType.LongVertical:
                case CombinationType.SuperLong:
                    AddMoveToCenterCombinationToDestroyGroup(combinationType, combinationInfo);
                    break;

                case CombinationType.SwapSuperLongAndNotSuperLong:
                    AddSuperLongCombinationToDestroyGroup(combinationInfo);
                    break;

                case CombinationType.SwapTwoSuperLong:
                    AddTwoSuperLongCombinationToDestroyGroup(combinationInfo);
                    break;

                case CombinationType.LineBonus:
                    AddLineBonusCombinationToDestroyGroup(combinationInfo);
                    break;
                case CombinationType.PostWin:
                    AddPostWinCombinationToDestroyGroup(combinationInfo);
                    break;
                case CombinationType.Other:
                    AddOtherCombinationToDestroyGroup(combinationInfo);
                    break;

                default:
                    Debug.LogError("No implementation for " + combinationType);
                    break;
            }
        }

        /// <summary>
        /// Every item becomes a node with no near damage, and super items among them still expand.
        /// </summary>
        private void AddOtherCombinationToDestroyGroup(CombinationInfo combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
            combinationInfo.Items.ForEach(c => { AddItemToGroup(c, destroyGroup); });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Built the same way as AddOtherCombinationToDestroyGroup.
        /// </summary>
        private void AddPostWinCombinationToDestroyGroup(CombinationInfo combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
            combinationInfo.Items.ForEach(c => { AddItemToGroup(c, destroyGroup); });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Same item handling as the Other group, but the group is tagged LineTopDown for the
        /// pattern controller.
        /// </summary>
        private void AddLineBonusCombinationToDestroyGroup(CombinationInfo combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.LineTopDown);
            combinationInfo.Items.ForEach(c => { AddItemToGroup(c, destroyGroup); });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// The center and the items go in as plain item nodes (asSimple), so super items in a
        /// simple match are damaged as items instead of exploding. Each one also adds its
        /// orthogonal neighbours for near damage.
        /// </summary>
        private void AddSimpleCombinationToDestroyGroup(CombinationInfo combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
            AddItemToGroup(combinationInfo.Center, destroyGroup, false, true);
            combinationInfo.Items.ForEach(c => { AddItemToGroup(c, destroyGroup, false, true); });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Maps the combination kind to the super type the center will become; the Simple start
        /// value is kept only for kinds not listed, and AddCombinationToList never sends those
        /// here.
        /// </summary>
        private void AddMoveToCenterCombinationToDestroyGroup(CombinationType combinationType,
            CombinationInfo combinationInfo)
        {
            var targetSuperType = SuperType.Simple;
            switch (combinationType)
            {
                case CombinationType.Cross:
                    targetSuperType = SuperType.Cross;
                    break;

                case CombinationType.LongHorizontal:
                    targetSuperType = SuperType.LongHorizontal;
                    break;

                case CombinationType.LongVertical:
                    targetSuperType = SuperType.LongVertical;
                    break;

                case CombinationType.SuperLong:
                    targetSuperType = SuperType.SuperLong;
                    break;
            }

            var destroyGroup = new DestroyGroup(targetSuperType, DestroyGroupType.MoveToCenter);
            // The center is marked as the item to convert rather than added as a node; the other
            // items are plain nodes that spread near damage.
            AddItemToGroup(combinationInfo.Center, destroyGroup, true, true);
            combinationInfo.Items.ForEach(c => { AddItemToGroup(c, destroyGroup, false, true); });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// The center is a plain node, so its own super type does not expand; the other items keep
        /// normal handling, so a super item among them still explodes.
        /// </summary>
        private void AddSuperLongCombinationToDestroyGroup(CombinationInfo combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.SuperLong);
            AddItemToGroup(combinationInfo.Center, destroyGroup, false, false, true);

            combinationInfo.Items.ForEach(c => { AddItemToGroup(c, destroyGroup); });
            _destroyData.Groups.Add(destroyGroup);
        }

        private void AddTwoSuperLongCombinationToDestroyGroup(CombinationInfo combinationInfo)
        {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.TwoSuperLong);
            // Every item is a plain node, so neither super item expands through AddItemToGroup.
            combinationInfo.Items.ForEach(c => { AddItemToGroup(c, destroyGroup, false, false, true); });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Node variant: substrates are added only when the cell has some and IsCanDamageSubstrate
        /// allows it; DamageNode damages them before the node's item.
        /// </summary>
        private void TryToAddBackItem(BaseItem item, DestroyNode node)
        {
            var cell = _fieldModel.GetCell(item.Coords);
            if (cell.Substrates.Count > 0 && cell.IsCanDamageSubstrate())
            {
                foreach (BaseItem s in cell.Substrates.Values)
                {
                    node.BackItems.Add(s);
                    _alreadyDamageBackItems.Add(s);
                }
            }
        }

        /// <summary>
        /// Group variant, used for the converted center: takes all substrates of the cell without
        /// the IsCanDamageSubstrate check.
        /// </summary>
        private void TryToAddBackItem(BaseItem item, DestroyGroup group)
        {
            var cell = _fieldModel.GetCell(item.Coords);
            if (cell.Substrates.Count > 0)
            {
                foreach (BaseItem s in cell.Substrates.Values)
                {
                    group.BackItems.Add(s);
                    _alreadyDamageBackItems.Add(s);
                }
            }
        }

        /// <summary>
        /// Gathers near neighbours first, even for already-claimed items, unless the cell is under
        /// blockers, then skips claimed items. Otherwise the item becomes the group's converted
        /// item or a plain item node. An unblocked super item instead becomes a nested group, whose
        /// first node is the item itself, followed by its line, square or same-colour targets.
        /// Those targets pass through here again, so chained super items expand too, and
        /// _alreadyDamageItems stops repeats.
        /// </summary>
        private void AddItemToGroup(BaseItem item, DestroyGroup group, bool asChangingSuperType = false,
            bool getNear = false, bool asSimple = false)
        {
            if (getNear && !_fieldModel.GetCell(item.Coords).IsUnderBlockers())
            {
                AddNearItemsToList(GetCross(item));
            }

            if (_alreadyDamageItems.Contains(item)) return;
            if (asChangingSuperType)
            {
                group.ItemChangedSuperType = item;
                _alreadyDamageItems.Add(item);
                _itemsForNearDamage.Remove(item);
                TryToAddBackItem(item, group);
                return;
            }

            var node = new DestroyNode();
            if (asSimple)
            {
                AddItemToNode(item, node);
            }
            else
            {
                // Items under blockers never expand their super type; they become plain item
                // nodes.
                if (_fieldModel.GetCell(item.Coords).IsUnderBlockers())
                {
                    AddItemToNode(item, node);
                }
                else
                {
                    var superItem = item.GetSuperableProperty();
                    if (superItem != null)
                    {
                        switch (superItem.SuperType)
                        {
                            case SuperType.Simple:
                                AddItemToNode(item, node);
                                break;

                            case SuperType.LongHorizontal:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperType.Simple,
                                    DestroyGroupType.HorizontalLineFromCenter);
                                AddItemToGroup(item, node.Group, false, false, true);
                                GetHorizontalLine(item).ForEach(c => { AddItemToGroup(c, node.Group); });
                                break;

                            case SuperType.LongVertical:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperType.Simple,
                                    DestroyGroupType.VerticalLineFromCenter);
                                AddItemToGroup(item, node.Group, false, false, true);
                                GetVerticalLine(item).ForEach(c => { AddItemToGroup(c, node.Group); });
                                break;

                            case SuperType.Cross:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.CrossExplosion);
                                AddItemToGroup(item, node.Group, false, false, true);
                                GetSquare(item).ForEach(c => { AddItemToGroup(c, node.Group); });
                                break;

                            case SuperType.SuperLong:
                                node.NodeType = DestroyNodeType.Group;
                                node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.SuperLong);
                                AddItemToGroup(item, node.Group, false, false, true);
                                GetSameColor(item).ForEach(c => { AddItemToGroup(c, node.Group); });
                                break;
                        }
                    }
                    else
                    {
                        AddItemToNode(item, node);
                    }
                }
            }


            // Keeps item nodes that ended without an item out of the group.
            if (node.NodeType == DestroyNodeType.Item && node.Item == null) return;
            group.Nodes.Add(node);
        }

        /// <summary>
        /// Adds each neighbour once, and never one already claimed for direct damage, so the
        /// pending count holds no duplicates.
        /// </summary>
        private void AddNearItemsToList(List<BaseItem> nearItems)
        {
            foreach (BaseItem nearItem in nearItems)
            {
                if (_alreadyDamageItems.Contains(nearItem) || _itemsForNearDamage.Contains(nearItem))
                    continue;
                _itemsForNearDamage.Add(nearItem);
            }
        }

        /// <summary>
        /// Claims the item for direct damage, takes it off the near list so it is not hit twice,
        /// and attaches its substrates. Returns false without changing the node when the item is
        /// already claimed.
        /// </summary>
        private bool AddItemToNode(BaseItem item, DestroyNode node)
        {
            if (_alreadyDamageItems.Contains(item))
            {
                return false;
            }

            node.NodeType = DestroyNodeType.Item;
            node.Item = item;
            _alreadyDamageItems.Add(item);
            if (_itemsForNearDamage.Contains(item))
            {
                _itemsForNearDamage.Remove(item);
            }

            TryToAddBackItem(item, node);

            return true;
        }

        /// <summary>
        /// Waits 0.2 seconds after the last report, then clears IsDestroying before invoking the
        /// callback, so the callback sees the pass as finished.
        /// </summary>
        private IEnumerator InvokeCallback()
        {
            yield return new WaitForSeconds(0.2f);
            IsDestroying = false;
            if (_callback != null) _callback.Invoke();
        }

        /// <summary>
        /// Returns up to four orthogonal neighbours from the 3x3 block around the item, skipping
        /// diagonals (both coordinates differ) and off-field, empty and self cells. An item at
        /// (4,4) yields (3,4), (4,3), (4,5) and (5,4).
        /// </summary>
        private List<BaseItem> GetCross(BaseItem item)
        {
            var destroyingItems = new List<BaseItem>();
            for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
            {
                if (!_fieldModel.IsCorrectCoord(i)) continue;
                for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
                {
                    if (!_fieldModel.IsCorrectCoord(j)) continue;
                    if (i != item.Coords.I && j != item.Coords.J) continue;

                    BaseItem destroyingItem = _fieldModel.Cells[i, j].Item;
                    if (destroyingItem == null || destroyingItem == item)
                    {
                        continue;
                    }

                    destroyingItems.Add(destroyingItem);
                }
            }

            return destroyingItems;
        }

        /// <summary>
        /// Returns every item in indices 0 to 8 on both axes whose colour matches the source's,
        /// skipping empty cells, cells under hiding blockers and items that cannot form
        /// combinations. The source item can be in the result; AddItemToGroup skips it because it
        /// was already claimed.
        /// </summary>
        private List<BaseItem> GetSameColor(BaseItem item)
        {
            var result = new List<BaseItem>();
            var itemColorable = item.GetColorableProperty();
            for (int i = 0; i < 9; i++)
            {
                for (int j = 0; j < 9; j++)
                {
                    if (_fieldModel.Cells[i, j].Item == null ||
                        _fieldModel.Cells[i, j].IsUnderHidingBlocker() ||
                        !(_fieldModel.Cells[i, j].Item.CanComposeCombination()))
                        continue;
                    var itemColorableToCheck = _fieldModel.Cells[i, j].Item.GetColorableProperty();
                    if (itemColorableToCheck.Color == itemColorable.Color)
                    {
                        result.Add(_fieldModel.Cells[i, j].Item);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Returns up to eight items in the 3x3 block around the item, diagonals included, skipping
        /// off-field, empty, hole and self cells.
        /// </summary>
        private List<BaseItem> GetSquare(BaseItem item)
        {
            var result = new List<BaseItem>();
            for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
            {
                if (!_fieldModel.IsCorrectCoord(i)) continue;
                for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
                {
                    if (!_fieldModel.IsCorrectCoord(j)) continue;

                    BaseItem destroyingItem = _fieldModel.Cells[i, j].Item;
                    if (destroyingItem == null) continue;
                    if (_fieldModel.Cells[i, j].IsAnyHole() || destroyingItem == item) continue;
                    result.Add(destroyingItem);
                }
            }

            return result;
        }

        private List<BaseItem> GetHorizontalLine(BaseItem item)
        {
            var result = new List<BaseItem>();
            for (int i = 0; i < 9; i++)
            {
                var cell = _fieldModel.Cells[i, item.Coords.J];
                BaseItem destroyingItem = cell.Item;
                if (destroyingItem == null || _fieldModel.Cells[i, item.Coords.J].IsAnyHole() ||
                    destroyingItem == item) continue;

                BlockDestroyResult isBlockDestroyResult = IsItemBlockLineDestroy(cell);
                if (isBlockDestroyResult == BlockDestroyResult.NoBlock)
                {
                    result.Add(destroyingItem);
                }
                else if (destroyingItem.Coords.I < item.Coords.I)
                {
                    result.Clear();
                    if (isBlockDestroyResult == BlockDestroyResult.BlockAndDamageCurrent)
                    {
                        result.Add(destroyingItem);
                    }
                }
                else
                {
                    if (isBlockDestroyResult == BlockDestroyResult.BlockAndDamageCurrent)
                    {
                        result.Add(destroyingItem);
                    }

                    break;
                }
            }

            return result;
        }

        private List<BaseItem> GetVerticalLine(BaseItem item)
        {
            var destroyingItems = new List<BaseItem>();
            for (int i = 0; i < 9; i++)
            {
                var cell = _fieldModel.Cells[item.Coords.I, i];
                BaseItem destroyingItem = _fieldModel.Cells[item.Coords.I, i].Item;
                if (destroyingItem == null || _fieldModel.Cells[item.Coords.I, i].IsAnyHole() ||
                    destroyingItem == item) continue;

                BlockDestroyResult isBlockDestroyResult = IsItemBlockLineDestroy(cell);
                if (isBlockDestroyResult == BlockDestroyResult.NoBlock)
                {
                    destroyingItems.Add(destroyingItem);
                }
                else if (destroyingItem.Coords.J < item.Coords.J)
                {
                    destroyingItems.Clear();
                    if (isBlockDestroyResult == BlockDestroyResult.BlockAndDamageCurrent)
                    {
                        destroyingItems.Add(destroyingItem);
                    }
                }
                else
                {
                    if (isBlockDestroyResult == BlockDestroyResult.BlockAndDamageCurrent)
                    {
                        destroyingItems.Add(destroyingItem);
                    }

                    break;
                }
            }

            return destroyingItems;
        }

        /// <summary>
        /// A rune not under blockers stops the line but is hit itself. Because &amp;&amp; binds
        /// tighter than ||, any Wall blocker stops the line, while a Skull stops it only as the
        /// cell's sole blocker; neither is added. Every other cell lets the line through.
        /// </summary>
        private BlockDestroyResult IsItemBlockLineDestroy(Cell cell)
        {
            BaseItem currentItem = cell.Item;
            if (currentItem.ItemType == ItemType.Rune && !cell.IsUnderBlockers())
            {
                return BlockDestroyResult.BlockAndDamageCurrent;
            }
            else if (cell.Blockers.ContainsKey(ItemType.Wall) ||
                     cell.Blockers.ContainsKey(ItemType.Skull) && cell.Blockers.Count == 1)
            {
                return BlockDestroyResult.Block;
            }

            return BlockDestroyResult.NoBlock;
        }
    }
}
