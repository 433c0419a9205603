/*
 * Turns the combinations of one move into destroy groups and then applies damage to the field
 * model. Destroy resets the shared state, and AddCombinationToList builds one group per
 * combination through AddItemToGroup. AddItemToGroup recurses into nested groups when a target is
 * an active bonus, and it records every targeted item, neighbour and substrate. DealDamage starts
 * the near damage and the group coroutines, and DamageNode, called by signal, damages single items
 * or plays nested groups. ItemDamaged counts the reports down and, on reaching zero, calls the
 * caller's callback after a short wait.
 */
namespace Mitaro.TreasureHunters.Game.Damage {
    using System.Collections;
    using System.Collections.Generic;

    using Mitaro.TreasureHunters.Game.Combinations;
    using Mitaro.TreasureHunters.Game.Damage.EventHandlers;
    using Mitaro.TreasureHunters.Game.Damage.Signals;
    using Mitaro.TreasureHunters.Game.Field;
    using Mitaro.TreasureHunters.Game.Field.Events;
    using Mitaro.TreasureHunters.Game.Hint;
    using UnityEngine;
    using Zenject;
    public class DamageController : IDamageController, IInitializable, System.IDisposable {
        private readonly IFieldModel _fieldModel;
        private readonly IItemsPool _itemsPool;
        private readonly DamageView _view;
        private readonly DamagePatternsController _damagePatternsController;
        private readonly HintController _hintController;
        private readonly ItemsPriority _itemsPriority;
        private readonly ItemDamagedSignal _itemDamagedSignal;
        private DamageNodeSignal _damageNodeSignal;
        private DestroyData _destroyData;
        private System.Action _callback;
        private int _countOfMovingItems;
        private bool _isDestroying;
        /// <summary>
        /// Damage reports still expected for the current Destroy call. It is set from the sizes of
        /// the three lists below, and both ItemDamaged and ChangeSuperTypeForItem decrement it.
        /// </summary>
        private int _itemsToDamageCount = 0;

        /// <summary>
        /// Items already given a node or chosen as a super-type target. Each add checks this list
        /// first, so no item is targeted twice and chains of bonuses cannot recurse without end.
        /// </summary>
        private List<BaseItem> _alreadyDamageItems = new List<BaseItem>();
        /// <summary>
        /// Substrates queued under targeted cells; they count toward the expected reports.
        /// </summary>
        private List<BaseItem> _alreadyDamageBackItems = new List<BaseItem>();
        /// <summary>
        /// Orthogonal neighbours that receive DamageAsNear. An item is taken out again once it
        /// becomes a direct target, so it is not hit twice.
        /// </summary>
        private List<BaseItem> _itemsForNearDamage = new List<BaseItem>();

        public DamageController(
            IFieldModel fieldModel,
            IItemsPool itemsPool,
            DamageView view,
            DamagePatternsController damagePatternsController,
            HintController hintController,
            ItemsPriority itemsPriority,
            DamageNodeSignal damageNodeSignal,
            ItemDamagedSignal itemDamagedSignal) {
            _fieldModel = fieldModel;
            _itemsPool = itemsPool;
            _view = view;
            _damagePatternsController = damagePatternsController;
            _hintController = hintController;
            _itemsPriority = itemsPriority;
            _damageNodeSignal = damageNodeSignal;
            _itemDamagedSignal = itemDamagedSignal;
        }

        /// <summary>
        /// Registers the handler and both signal callbacks; Dispose undoes the same three
        /// registrations so a discarded controller stops receiving signals.
        /// </summary>
        public void Initialize() {
            EventSubscriptions.Add<ItemDamagedHandler>();
            _damageNodeSignal.Event += DamageNode;
            _itemDamagedSignal.Event += ItemDamaged;
        }

        public void Dispose() {
            EventSubscriptions.Remove<ItemDamagedHandler>();
            _damageNodeSignal.Event -= DamageNode;
            _itemDamagedSignal.Event -= ItemDamaged;
        }

        /// <summary>
        /// Invoked for each item reported destroyed, before the item is removed from the model and
        /// released to the pool.
        /// </summary>
        public System.Action<BaseItem> OnItemDestroyed { get; set; }

        public bool IsDestroying {
            get {
                return _isDestroying;
            }

            private set {
                _isDestroying = value;
            }
        }

        /// <summary>
        /// Returns as soon as the group coroutines are started, not when the damage ends. The end
        /// of the damage is reported through callback once the expected count reaches zero.
        /// </summary>
        public IEnumerator Destroy(CombinationsContainer container, System.Action callback) {
            _hintController.StopHint();

            EventPublisher.Publish(new FieldHasBeenChanged());
            IsDestroying = true;
            _callback = callback;

            // All shared state is reset here, so a Destroy started while another is running
            // replaces the earlier callback, lists and counter.
            _destroyData = new DestroyData();
            _itemsToDamageCount = 0;

            _alreadyDamageItems.Clear();
            _itemsForNearDamage.Clear();
            _alreadyDamageBackItems.Clear();

            foreach (var combination in container.Combinations) {
                combination.Value.ForEach(combinationInfo => {
                    AddCombinationToList(combination.Key, combinationInfo);
                });
            }

            // Example: a three-item simple match with four new neighbours and one substrate gives
            // 3 + 4 + 1 = 8 expected reports.
            _itemsToDamageCount = _alreadyDamageItems.Count + _itemsForNearDamage.Count + _alreadyDamageBackItems.Count;
            yield return _view.StartCoroutine(DealDamage());
        }

        /// <summary>
        /// Handler for ItemDamagedSignal. Each call uses up one expected report, and a destroyed
        /// item is announced, removed from the model and returned to the pool after releaseDelay
        /// seconds.
        /// </summary>
        private void ItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay = 0f) {
            _itemsToDamageCount--;

            if (isDestroyed) {
                if (OnItemDestroyed != null) {
                    OnItemDestroyed(item);
                }

                _fieldModel.RemoveItem(item);
                _view.StartCoroutine(ReleaseItemCoroutine(item, releaseDelay));
            }

            // Fires on the report that brings the count to exactly zero.
            if (_itemsToDamageCount == 0) {
                _view.StartCoroutine(InvokeCallback());
            }
        }

        /// <summary>
        /// Handler for DamageNodeSignal. For an item node, its substrates are damaged before the
        /// item, which is damaged with the group's type. A group node is a chained bonus and plays
        /// as its own nested group coroutine.
        /// </summary>
        public void DamageNode(DestroyNode node, DestroyGroupType destroyGroupType) {
            if (node.NodeType == DestroyNodeType.Item) {
                foreach (var backItem in node.BackItems) {
                    _fieldModel.DamageBackItem(backItem);
                }

                _fieldModel.Damage(node.Item.Coords, destroyGroupType);
            } else {
                _view.StartCoroutine(DamageGroup(node.Group));
            }
        }

        private IEnumerator ReleaseItemCoroutine(BaseItem item, float delay) {
            yield return new WaitForSeconds(delay);
            _itemsPool.ReleaseItem(item);
        }

        /// <summary>
        /// Plays one group in three steps. First it turns ItemChangedSuperType into the target
        /// bonus, if the group has one. Then it damages the group's substrates, and last it waits
        /// while the pattern controller damages the nodes.
        /// </summary>
        private IEnumerator DamageGroup(DestroyGroup group) {
            if (group.TargetSuperType != SuperType.Simple) {
                switch (group.TargetSuperType) {
                    case SuperType.LongHorizontal:
                    case SuperType.LongVertical:
                    case SuperType.Cross:
                    case SuperType.SuperLong:
                        ChangeSuperTypeForItem(group.ItemChangedSuperType, group.TargetSuperType);
                        break;
                    // Any other non-simple target only logs an error, and the item keeps its type.
                    default:
                        Debug.LogError("No implementation for " + group.TargetSuperType);
                        break;
                }
            }

            foreach (var backItem in group.BackItems) {
                _fieldModel.DamageBackItem(backItem);
            }

            yield return _view.StartCoroutine(_damagePatternsController.DealDamage(group));
        }

        /// <summary>
        /// Near damage is applied before any group starts. Every group coroutine is started without
        /// waiting, so the groups run side by side and this method ends at once.
        /// </summary>
        private IEnumerator DealDamage() {
            _itemsForNearDamage.ForEach(c => {
                _fieldModel.DamageAsNear(c.Coords);
            });

            _destroyData.Groups.ForEach(c => {
                _view.StartCoroutine(DamageGroup(c));
            });

            yield break;
        }

        /// <summary>
        /// The item chosen to become a bonus was counted as a target but is changed rather than
        /// damaged, so its expected report is used up here instead of in ItemDamaged. A null item
        /// returns without touching the count.
        /// </summary>
        private void ChangeSuperTypeForItem(BaseItem item, SuperType superType) {
            if (item == null) {
                return;
            }

            var superableProperty = item.GetSuperableProperty();
            if (superableProperty == null) {
                _itemsToDamageCount--;
                return;
            }

            superableProperty.SetSuperType(superType, SuperTypeSetReason.ChangeInCombination);
            _itemsToDamageCount--;

            //это нужно если бонус был под другим препятствием (когда становится активным другой бонус)
            if (_fieldModel.GetCell(item.Coords).IsUnderBlockers()) {
                // Puts back the report just used up, because this cell is now damaged and a report
                // for it is expected.
                _itemsToDamageCount++;
                _fieldModel.Damage(item.Coords, DestroyGroupType.Simple);
            }
        }

        /// <summary>
        /// Sends each combination to the builder for its type, and each builder adds exactly one
        /// group. An unknown type only logs an error and adds no group.
        /// </summary>
        private void AddCombinationToList(CombinationType combinationType, CombinationInfo combinationInfo) {
            switch (combinationType) {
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
        /// Items are added without near damage, and any active bonus among them still expands into
        /// its own group.
        /// </summary>
        private void AddOtherCombinationToDestroyGroup(CombinationInfo combinationInfo) {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
            combinationInfo.Items.ForEach(c => {
                AddItemToGroup(c, destroyGroup, false, false, false);
            });
            _destroyData.Groups.Add(destroyGroup);
        }
        /// <summary>
        /// Same build as the Other case: no near damage, and bonuses can chain.
        /// </summary>
        private void AddPostWinCombinationToDestroyGroup(CombinationInfo combinationInfo) {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
            combinationInfo.Items.ForEach(c => {
                AddItemToGroup(c, destroyGroup, false, false, false);
            });
            _destroyData.Groups.Add(destroyGroup);
        }
        /// <summary>
        /// Same build, but the group uses the LineTopDown type.
        /// </summary>
        private void AddLineBonusCombinationToDestroyGroup(CombinationInfo combinationInfo) {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.LineTopDown);
            combinationInfo.Items.ForEach(c => {
                AddItemToGroup(c, destroyGroup, false, false, false);
            });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Both the center and the items spread near damage to their orthogonal neighbours, and
        /// each becomes a normal target, so a bonus among them fires.
        /// </summary>
        private void AddSimpleCombinationToDestroyGroup(CombinationInfo combinationInfo) {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
            AddItemToGroup(combinationInfo.Center, destroyGroup, false, true, false);
            combinationInfo.Items.ForEach(c => {
                AddItemToGroup(c, destroyGroup, false, true, false);
            });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// The center is not destroyed; it is marked to turn into the bonus that matches the
        /// combination. For example, a LongHorizontal match makes the center
        /// SuperType.LongHorizontal, while the other items are destroyed and spread near damage.
        /// </summary>
        private void AddMoveToCenterCombinationToDestroyGroup(CombinationType combinationType, CombinationInfo combinationInfo) {
            var superType = SuperType.Simple;
            switch (combinationType) {
                case CombinationType.Cross:
                    superType = SuperType.Cross;
                    break;
                case CombinationType.LongHorizontal:
                    superType = SuperType.LongHorizontal;
                    break;
                case CombinationType.LongVertical:
                    superType = SuperType.LongVertical;
                    break;
                case CombinationType.SuperLong:
                    superType = SuperType.SuperLong;
                    break;
            }

            var destroyGroup = new DestroyGroup(superType, DestroyGroupType.MoveToCenter);
            AddItemToGroup(combinationInfo.Center, destroyGroup, true, true, false);
            combinationInfo.Items.ForEach(c => {
                AddItemToGroup(c, destroyGroup, false, true, false);
            });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// The center is forced to a plain node, so its own bonus pattern is not expanded here. The
        /// listed items can still chain as bonuses.
        /// </summary>
        private void AddSuperLongCombinationToDestroyGroup(CombinationInfo combinationInfo) {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.SuperLong);
            AddItemToGroup(combinationInfo.Center, destroyGroup, false, false, true);
            combinationInfo.Items.ForEach(c => {
                AddItemToGroup(c, destroyGroup, false, false, false);
            });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// Every item is forced to a plain node, so none of them expands into its own bonus group.
        /// </summary>
        private void AddTwoSuperLongCombinationToDestroyGroup(CombinationInfo combinationInfo) {
            var destroyGroup = new DestroyGroup(SuperType.Simple, DestroyGroupType.TwoSuperLong);
            combinationInfo.Items.ForEach(c => {
                AddItemToGroup(c, destroyGroup, false, false, true);
            });
            _destroyData.Groups.Add(destroyGroup);
        }

        /// <summary>
        /// This node version queues substrates only when the cell allows substrate damage.
        /// </summary>
        private void TryToAddBackItem(BaseItem item, DestroyNode node) {
            var cell = _fieldModel.GetCell(item.Coords);

            if (cell.Substrates.Count > 0) {
                if (cell.IsCanDamageSubstrate()) {
                    foreach (var substrate in cell.Substrates.Values) {
                        node.BackItems.Add(substrate);
                        _alreadyDamageBackItems.Add(substrate);
                    }
                }
            }
        }

        /// <summary>
        /// This group version queues all the cell's substrates with no damage check.
        /// </summary>
        private void TryToAddBackItem(BaseItem item, DestroyGroup group) {
            var cell = _fieldModel.GetCell(item.Coords);

            if (cell.Substrates.Count > 0) {
                foreach (var substrate in cell.Substrates.Values) {
                    group.BackItems.Add(substrate);
                    _alreadyDamageBackItems.Add(substrate);
                }
            }
        }

        /// <summary>
        /// getNear queues the neighbours before the duplicate check, so an item that is already a
        /// target still spreads near damage. asChangingSuperType marks the item as the group's
        /// bonus target, and asSimple forces a plain node. Otherwise an unblocked bonus becomes a
        /// group node whose nested group holds the bonus first and then its pattern.
        /// </summary>
        private void AddItemToGroup(BaseItem item, DestroyGroup group, bool asChangingSuperType, bool getNear, bool asSimple) {
            if (getNear && !_fieldModel.GetCell(item.Coords).IsUnderBlockers()) {
                AddNearItemsToList(GetCross(item));
            }

            if (_alreadyDamageItems.Contains(item)) {
                return;
            }

            if (asChangingSuperType) {
                group.ItemChangedSuperType = item;
                _alreadyDamageItems.Add(item);
                _itemsForNearDamage.Remove(item);
                TryToAddBackItem(item, group);
                return;
            } else {
                DestroyNode node = new DestroyNode();
                if (asSimple) {
                    AddItemToNode(item, node);
                } else {
                    // A covered item becomes a plain node, so a bonus under blockers does not fire
                    // its pattern.
                    if (_fieldModel.GetCell(item.Coords).IsUnderBlockers()) {
                        AddItemToNode(item, node);
                    } else {
                        var superable = item.GetSuperableProperty();
                        if (superable != null) {
                            switch (superable.SuperType) {
                                case SuperType.Simple:
                                    AddItemToNode(item, node);
                                    break;
                                case SuperType.LongHorizontal:
                                    node.NodeType = DestroyNodeType.Group;
                                    node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.HorizontalLineFromCenter);
                                    // Adding the bonus first with asSimple records it before its
                                    // line is scanned, which ends the recursion. It also makes the
                                    // bonus Nodes[0], which is what DestroyNode.GetItem returns.
                                    AddItemToGroup(item, node.Group, false, false, true);
                                    GetHorizontalLine(item).ForEach(c => {
                                        AddItemToGroup(c, node.Group, false, false, false);
                                    });

                                    break;
                                case SuperType.LongVertical:
                                    node.NodeType = DestroyNodeType.Group;
                                    node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.VerticalLineFromCenter);
                                    AddItemToGroup(item, node.Group, false, false, true);
                                    GetVerticalLine(item).ForEach(c => {
                                        AddItemToGroup(c, node.Group, false, false, false);
                                    });
                                    break;
                                case SuperType.Cross:
                                    node.NodeType = DestroyNodeType.Group;
                                    node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.CrossExplosion);
                                    AddItemToGroup(item, node.Group, false, false, true);
                                    GetSquare(item).ForEach(c => {
                                        AddItemToGroup(c, node.Group, false, false, false);
                                    });
                                    break;
                                case SuperType.SuperLong:
                                    node.NodeType = DestroyNodeType.Group;
                                    node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.SuperLong);
                                    AddItemToGroup(item, node.Group, false, false, true);
                                    GetSameColor(item).ForEach(c => {
                                        AddItemToGroup(c, node.Group, false, false, false);
                                    });
                                    break;
                            }
                        } else {
                            AddItemToNode(item, node);
                        }
                    }
                }

                // An item node that never received an item is dropped.
                if (node.NodeType == DestroyNodeType.Item && node.Item == null) {
                    return;
                }

                group.Nodes.Add(node);
                return;
            }
        }

        /// <summary>
        /// Skips items that are already targeted or already queued, so each neighbour appears at
        /// most once in the near list.
        /// </summary>
        private void AddNearItemsToList(List<BaseItem> nearItems) {
            foreach (var item in nearItems) {
                if (_alreadyDamageItems.Contains(item) || _itemsForNearDamage.Contains(item)) {
                    continue;
                }

                _itemsForNearDamage.Add(item);
            }
        }

        /// <summary>
        /// Returns false and leaves the node unchanged when the item is already a target. Otherwise
        /// it records the item, withdraws any pending near damage for it and queues its substrates.
        /// </summary>
        private bool AddItemToNode(BaseItem item, DestroyNode node) {
            if (_alreadyDamageItems.Contains(item)) {
                return false;
            }

            node.NodeType = DestroyNodeType.Item;
            node.Item = item;

            _alreadyDamageItems.Add(item);
            if (_itemsForNearDamage.Contains(item)) {
                _itemsForNearDamage.Remove(item);
            }

            TryToAddBackItem(item, node);

            return true;
        }

        /// <summary>
        /// After the 0.2 s wait, IsDestroying is cleared and the caller's callback runs.
        /// </summary>
        private IEnumerator InvokeCallback() {
            yield return new WaitForSeconds(0.2f);
            IsDestroying = false;
            if (_callback != null) {
                _callback();
            }
        }

        /// <summary>
        /// Checks only the four orthogonal neighbours, because cells where neither i nor j matches
        /// are skipped. Example: for (0,3) it checks (0,2), (0,4) and (1,3), since row -1 is out of
        /// range.
        /// </summary>
        private List<BaseItem> GetCross(BaseItem item) {
            var items = new List<BaseItem>();
            for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++) {
                if (!_fieldModel.IsCorrectCoord(i)) {
                    continue;
                }

                for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++) {
                    if (!_fieldModel.IsCorrectCoord(j)) {
                        continue;
                    }

                    if (i != item.Coords.I && j != item.Coords.J) {
                        continue;
                    }

                    var itemFromField = _fieldModel.Cells[i, j].Item;
                    if (itemFromField == null || itemFromField == item) {
                        continue;
                    }

                    items.Add(itemFromField);
                }
            }

            return items;
        }

        /// <summary>
        /// Scans indices 0 to 8 on both axes for items that can form combinations, are not under a
        /// hiding blocker and share the bonus's color. The bonus matches too, but AddItemToGroup
        /// skips it because it was recorded first.
        /// </summary>
        private List<BaseItem> GetSameColor(BaseItem item) {
            var items = new List<BaseItem>();
            var colorableItemType = item.GetColorableProperty();
            for (int i = 0; i < 9; i++) {
                for (int j = 0; j < 9; j++) {
                    if (_fieldModel.Cells[i, j].Item == null || _fieldModel.Cells[i, j].IsUnderHidingBlocker() || !_fieldModel.Cells[i, j].Item.CanComposeCombination()) {
                        continue;
                    }

                    var colorableField = _fieldModel.Cells[i, j].Item.GetColorableProperty();
                    if (colorableField.Color == colorableItemType.Color) {
                        items.Add(_fieldModel.Cells[i, j].Item);
                    }
                }
            }
            return items;
        }

        /// <summary>
        /// Covers the full 3×3 block including diagonals, skipping holes and the item itself, so it
        /// returns at most eight items.
        /// </summary>
        private List<BaseItem> GetSquare(BaseItem item) {
            var items = new List<BaseItem>();
            for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++) {
                if (!_fieldModel.IsCorrectCoord(i)) {
                    continue;
                }

                for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++) {
                    if (!_fieldModel.IsCorrectCoord(j)) {
                        continue;
                    }

                    var itemFromField = _fieldModel.Cells[i, j].Item;
                    if (itemFromField == null) {
                        continue;
                    }

                    if (_fieldModel.Cells[i, j].IsAnyHole() || itemFromField == item) {
                        continue;
                    }

                    items.Add(itemFromField);
                }
            }

            return items;
        }

        /// <summary>
        /// Walks the row at the item's J. A blocking rune before the item discards everything
        /// collected so far and keeps the rune, while a blocking rune after the item is kept and
        /// ends the walk. Example: with the item at I=4 and runes at 2 and 6, the result is 2, 3, 5
        /// and 6.
        /// </summary>
        private List<BaseItem> GetHorizontalLine(BaseItem item) {
            var items = new List<BaseItem>();

            for (int i = 0; i < 9; i++) {
                var itemFromField = _fieldModel.Cells[i, item.Coords.J].Item;
                if (itemFromField == null || _fieldModel.Cells[i, item.Coords.J].IsAnyHole() || itemFromField == item) {
                    continue;
                }

                if (IsItemBlockLineDestroy(itemFromField)) {
                    if (itemFromField.Coords.I < item.Coords.I) {
                        items.Clear();
                        items.Add(itemFromField);
                    } else {
                        items.Add(itemFromField);
                        break;
                    }
                } else {
                    items.Add(itemFromField);
                }
            }

            return items;
        }

        /// <summary>
        /// Applies the same rune rule along the column at the item's I, comparing J instead.
        /// </summary>
        private List<BaseItem> GetVerticalLine(BaseItem item) {
            var items = new List<BaseItem>();
            for (int i = 0; i < 9; i++) {
                var itemFromField = _fieldModel.Cells[item.Coords.I, i].Item;
                if (itemFromField == null || _fieldModel.Cells[item.Coords.I, i].IsAnyHole() || itemFromField == item) {
                    continue;
                }

                if (IsItemBlockLineDestroy(itemFromField)) {
                    if (itemFromField.Coords.J < item.Coords.J) {
                        items.Clear();
                        items.Add(itemFromField);
                    } else {
                        items.Add(itemFromField);
                        break;
                    }
                } else {
                    items.Add(itemFromField);
                }
            }

            return items;
        }

        /// <summary>
        /// A rune stops a line only when it is not under blockers.
        /// </summary>
        private bool IsItemBlockLineDestroy(BaseItem item) {
            return item.ItemType == ItemType.Rune && !_fieldModel.GetCell(item.Coords).IsUnderBlockers();
        }
    }
}
