/*
 * Turns matched combinations into a tree of destroy groups and nodes, starts damage on it, and
 * counts finished items until it can call the caller's callback. Destroy resets the shared
 * per-pass state, which is the claimed-item, near-damage and substrate lists plus a pending
 * counter. It then expands each combination through AddCombinationToList and AddItemToGroup, which
 * recursively turn super items into line, square or same-colour sub-groups. DealDamage
 * near-damages neighbours and starts one DamageGroup coroutine per group, and DamageGroup hands
 * each group to DamagePatternsController. ItemDamaged is called once per damaged item; when the
 * counter reaches zero, it waits briefly, runs the callback and clears IsDestroying.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Events.GameEvents;
using EventHandlers.GameEventHandlers;
using UnityEngine;
using Zenject;
using Game;
using Game.Combinations;
using Game.Damage;
using Game.Hint;

public class ItemsDestroyController : IInitializable, IDisposable, IItemsDestroyController
{
    private readonly Field _field;
    private readonly IItemsPool _itemsPool;
    private readonly ItemsDestroyView _view;
    private readonly DamagePatternsController _damagePatternsController;
    private readonly HintController _hintController;

    /// <summary>
    /// Rebuilt by every Destroy call; its top-level groups are what DealDamage starts.
    /// </summary>
    private DestroyData _destroyData;
    private Action _callback;
    private int _countOfMovingItems;
    /// <summary>
    /// Set true at the start of Destroy and cleared only after the callback has run in
    /// InvokeCallback.
    /// </summary>
    private bool _isDestroying;

    /// <summary>
    /// Pending entries for this pass, set after all combinations are expanded. Each ItemDamaged
    /// call and each super-type change decrements it, and reaching zero in ItemDamaged starts the
    /// callback.
    /// </summary>
    private int _itemsToDamageCount = 0;
    /// <summary>
    /// Items already placed in a node or chosen as a group's upgrade target. The checks against it
    /// make an item shared by overlapping combinations or blast areas get claimed only once.
    /// </summary>
    private List<BaseItem> _alreadyDamageItems = new List<BaseItem>();
    /// <summary>
    /// Substrates under claimed cells, gathered by TryToAddBackItem; they count toward the pending
    /// total.
    /// </summary>
    private List<BaseItem> _alreadyDamageBackItems = new List<BaseItem>();
    /// <summary>
    /// Neighbours that take only near damage; AddItemToNode and the upgrade path remove an item
    /// from here once it is claimed, so no item is counted in both lists.
    /// </summary>
    private List<BaseItem> _itemsForNearDamage = new List<BaseItem>();


    public ItemsDestroyController(Field field, IItemsPool itemsPool, ItemsDestroyView view, DamagePatternsController damagePatternsController, HintController hintController)
    {
        _field = field;
        _itemsPool = itemsPool;
        _view = view;
        _damagePatternsController = damagePatternsController;
        _hintController = hintController;
    }


    public void Initialize()
    {
        // Dispose removes these same three handler types, so the two lists must stay in step.
        EventSubscriptions.Add<ItemDamagedHandler>();
        EventSubscriptions.Add<DealDamageToNodeHandler>();
        EventSubscriptions.Add<CheckTaskHandler>();
    }

    public void Dispose()
    {
        EventSubscriptions.Remove<ItemDamagedHandler>();
        EventSubscriptions.Remove<DealDamageToNodeHandler>();
        EventSubscriptions.Remove<CheckTaskHandler>();
    }


    /// <summary>
    /// Invoked in ItemDamaged before the item leaves the field and is returned to the pool.
    /// </summary>
    public Action<BaseItem> OnItemDestroyed { get; set; }


    public bool IsDestroying
    {
        get { return _isDestroying; }
        private set { _isDestroying = value; }
    }


    /// <summary>
    /// The lists are cleared before expansion because AddItemToGroup reads them. The count is taken
    /// only after every combination is expanded, since expansion keeps adding entries. For example,
    /// three matched items with four free neighbours and one damageable substrate give 3 + 4 + 1 =
    /// 8.
    /// </summary>
    public IEnumerator Destroy(CombinationsContainer container, Action callback)
    {
        _hintController.StopHint();
        EventPublisher.Publish(new FieldHasBeenChanged());
        IsDestroying = true;
        _callback = callback;
        _destroyData = new DestroyData();
        _itemsToDamageCount = 0;
        _alreadyDamageItems.Clear();
        _itemsForNearDamage.Clear();
        _alreadyDamageBackItems.Clear();
        foreach (KeyValuePair<CombinationType, List<CombinationInfo>> combination in container.Combinations)
            combination.Value.ForEach(c => AddCombinationToList(combination.Key, c));
        _itemsToDamageCount = _alreadyDamageItems.Count + _itemsForNearDamage.Count + _alreadyDamageBackItems.Count;
        // DealDamage only starts group coroutines and ends in its first frame, so Destroy finishes
        // before the damage does; completion is reported through the callback.
        yield return _view.StartCoroutine(DealDamage());
    }


    /// <summary>
    /// Each call settles one pending entry, whether or not the item was destroyed. A destroyed item
    /// is removed from the field at once but goes back to the pool only after releaseDelay.
    /// </summary>
    public void ItemDamaged(BaseItem item, bool isDestroyed, float releaseDelay = 0f)
    {
        _itemsToDamageCount--;
        if (isDestroyed)
        {
            if (OnItemDestroyed != null)
                OnItemDestroyed(item);
            _field.RemoveItem(item);
            _view.StartCoroutine(ReleaseItemCoroutine(item, releaseDelay));
        }
        // Only the call that brings the count to exactly zero starts the callback.
        if (_itemsToDamageCount == 0)
            _view.StartCoroutine(InvokeCallback());
    }


    /// <summary>
    /// For an item node, its substrate is damaged before the item itself. A group node runs the
    /// whole DamageGroup flow in a coroutine that is not awaited here.
    /// </summary>
    public void DamageNode(DestroyNode node)
    {
        if (node.NodeType == DestroyNodeType.Item)
        {
            if (node.BackItem != null)
                _field.DamageBackItem(node.BackItem.Coords);
            _field.Damage(node.Item.Coords);
        }
        else
            _view.StartCoroutine(DamageGroup(node.Group));
    }


    private IEnumerator ReleaseItemCoroutine(BaseItem item, float delay)
    {
        yield return new WaitForSeconds(delay);
        _itemsPool.ReleaseItem(item);
    }


    /// <summary>
    /// Groups built from four- or five-item matches first upgrade their centre item to the target
    /// super type; Simple groups skip this, and unknown types only log. The group's substrate is
    /// then damaged, and the pattern controller's damage coroutine is awaited.
    /// </summary>
    private IEnumerator DamageGroup(DestroyGroup group)
    {
        switch (group.TargetSuperType)
        {
            case SuperType.Simple:
                break;
            case SuperType.LongHorizontal:
            case SuperType.LongVertical:
            case SuperType.Cross:
            case SuperType.SuperLong:
                ChangeSuperTypeForItem(group.ItemChangedSuperType, group.TargetSuperType);
                break;
            default:
                Debug.LogError($"No implementation for {group.TargetSuperType}");
                break;
        }
        if (group.BackItem != null)
            _field.DamageBackItem(group.BackItem.Coords);
        yield return _view.StartCoroutine(_damagePatternsController.DealDamage(group));
    }


    private IEnumerator DealDamage()
    {
        // Near damage is applied synchronously before any group coroutine starts; the groups then
        // run in parallel.
        _itemsForNearDamage.ForEach(c => _field.DamageAsNear(c.Coords));
        _destroyData.Groups.ForEach(c => _view.StartCoroutine(DamageGroup(c)));
        yield break;
    }


    /// <summary>
    /// The upgrade target was counted when it was claimed, so its entry is settled here instead of
    /// in ItemDamaged, even when it has no superable property. A null item was never claimed as the
    /// target, so returning without a decrement keeps the count balanced.
    /// </summary>
    private void ChangeSuperTypeForItem(BaseItem item, SuperType superType)
    {
        if (item == null)
            return;
        ISuperable superable = item.GetSuperableProperty();
        if (superable == null)
        {
            _itemsToDamageCount--;
            return;
        }
        superable.SetSuperType(superType, SuperTypeSetReason.ChangeInCombination);
        _itemsToDamageCount--;
    }


    /// <summary>
    /// Routes each combination to its group builder; an unhandled type only logs and adds nothing.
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
                Debug.LogError($"No implementation for {combinationType}");
                break;
        }
    }


    /// <summary>
    /// Builds one simple group with no near damage; every item is still expanded by its own super
    /// type.
    /// </summary>
    private void AddOtherCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        DestroyGroup group = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, false, false));
        _destroyData.Groups.Add(group);
    }


    /// <summary>
    /// Built the same way as the Other combination: a simple group without near damage.
    /// </summary>
    private void AddPostWinCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        DestroyGroup group = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, false, false));
        _destroyData.Groups.Add(group);
    }


    /// <summary>
    /// Uses the LineTopDown group type; there is no near damage, and super items inside still
    /// expand.
    /// </summary>
    private void AddLineBonusCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        DestroyGroup group = new DestroyGroup(SuperType.Simple, DestroyGroupType.LineTopDown);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, false, false));
        _destroyData.Groups.Add(group);
    }


    /// <summary>
    /// Both the centre and the items collect their orthogonal neighbours for near damage. The
    /// centre is added first, so it becomes the group's first node when it is claimed there.
    /// </summary>
    private void AddSimpleCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        DestroyGroup group = new DestroyGroup(SuperType.Simple, DestroyGroupType.Simple);
        AddItemToGroup(combinationInfo.Center, group, false, true, false);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, true, false));
        _destroyData.Groups.Add(group);
    }


    /// <summary>
    /// Maps the combination to the super type that its centre will become; only the four types
    /// routed here reach this switch.
    /// </summary>
    private void AddMoveToCenterCombinationToDestroyGroup(CombinationType combinationType, CombinationInfo combinationInfo)
    {
        SuperType superType = SuperType.Simple;
        switch (combinationType)
        {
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
        DestroyGroup group = new DestroyGroup(superType, DestroyGroupType.MoveToCenter);
        // The centre joins as the upgrade target rather than as a node, so it is not damaged and
        // survives to be upgraded in DamageGroup.
        AddItemToGroup(combinationInfo.Center, group, true, true, false);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, true, false));
        _destroyData.Groups.Add(group);
    }


    /// <summary>
    /// The centre is added asSimple, so it becomes a plain item node even if it is a super item;
    /// the other items expand by their own super type.
    /// </summary>
    private void AddSuperLongCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        DestroyGroup group = new DestroyGroup(SuperType.Simple, DestroyGroupType.SuperLong);
        AddItemToGroup(combinationInfo.Center, group, false, false, true);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, false, false));
        _destroyData.Groups.Add(group);
    }


    private void AddTwoSuperLongCombinationToDestroyGroup(CombinationInfo combinationInfo)
    {
        // Every item is added asSimple, so none of them triggers a chain expansion.
        DestroyGroup group = new DestroyGroup(SuperType.Simple, DestroyGroupType.TwoSuperLong);
        combinationInfo.Items.ForEach(c => AddItemToGroup(c, group, false, false, true));
        _destroyData.Groups.Add(group);
    }


    /// <summary>
    /// A substrate is attached and counted only when the cell says it can be damaged; the group
    /// overload below has no such check.
    /// </summary>
    private void TryToAddBackItem(BaseItem item, DestroyNode node)
    {
        Cell cell = _field.GetCell(item.Coords);
        if (cell.Substrate != null && cell.IsCanDamageSubstrate())
        {
            node.BackItem = cell.Substrate;
            _alreadyDamageBackItems.Add(node.BackItem);
        }
    }


    private void TryToAddBackItem(BaseItem item, DestroyGroup group)
    {
        Cell cell = _field.GetCell(item.Coords);
        if (cell.Substrate != null)
        {
            group.BackItem = cell.Substrate;
            _alreadyDamageBackItems.Add(group.BackItem);
        }
    }


    /// <summary>
    /// Neighbours are collected before the duplicate check, so an item that is already claimed
    /// still marks its neighbours. Otherwise the item either becomes the group's upgrade target or
    /// gets a node. That node is plain when the item is added asSimple, sits under blockers or is
    /// Simple; for a super item, it is a sub-group.
    /// </summary>
    private void AddItemToGroup(BaseItem item, DestroyGroup group, bool asChangingSuperType, bool getNear, bool asSimple)
    {
        if (getNear && !_field.GetCell(item.Coords).IsUnderBlockers())
            AddNearItemsToList(GetCross(item));
        // The item is claimed before its blast area is expanded, so two super items that hit each
        // other stop recursing instead of looping forever.
        if (_alreadyDamageItems.Contains(item)) return;
        if (asChangingSuperType)
        {
            group.ItemChangedSuperType = item;
            _alreadyDamageItems.Add(item);
            _itemsForNearDamage.Remove(item);
            TryToAddBackItem(item, group);
        }
        else
        {
            DestroyNode node = new DestroyNode();
            if (asSimple)
                AddItemToNode(item, node);
            else if (_field.GetCell(item.Coords).IsUnderBlockers())
                AddItemToNode(item, node);
            else
            {
                ISuperable superable = item.GetSuperableProperty();
                if (superable != null)
                    switch (superable.SuperType)
                    {
                        case SuperType.Simple:
                            AddItemToNode(item, node);
                            break;
                        case SuperType.LongHorizontal:
                            // Each sub-group starts with the super item itself, added asSimple so
                            // that it does not expand again, followed by its blast area, which
                            // does expand. For example, a LongHorizontal item gets every other
                            // item with its J coordinate, and a LongVertical one inside that row
                            // nests a further sub-group.
                            node.NodeType = DestroyNodeType.Group;
                            node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.HorizontalLineFromCenter);
                            AddItemToGroup(item, node.Group, false, false, true);
                            GetHorizontalLine(item).ForEach(c => AddItemToGroup(c, node.Group, false, false, false));
                            break;
                        case SuperType.LongVertical:
                            node.NodeType = DestroyNodeType.Group;
                            node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.VerticalLineFromCenter);
                            AddItemToGroup(item, node.Group, false, false, true);
                            GetVerticalLine(item).ForEach(c => AddItemToGroup(c, node.Group, false, false, false));
                            break;
                        case SuperType.Cross:
                            node.NodeType = DestroyNodeType.Group;
                            node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.CrossExplosion);
                            AddItemToGroup(item, node.Group, false, false, true);
                            GetSquare(item).ForEach(c => AddItemToGroup(c, node.Group, false, false, false));
                            break;
                        case SuperType.SuperLong:
                            node.NodeType = DestroyNodeType.Group;
                            node.Group = new DestroyGroup(SuperType.Simple, DestroyGroupType.SuperLong);
                            AddItemToGroup(item, node.Group, false, false, true);
                            GetSameColor(item).ForEach(c => AddItemToGroup(c, node.Group, false, false, false));
                            break;
                    }
                else
                    AddItemToNode(item, node);
            }
            // An item node that was never given an item is not added to the group.
            if (node.NodeType == DestroyNodeType.Item && node.Item == null)
                return;
            group.Nodes.Add(node);
        }
    }


    /// <summary>
    /// Skips claimed and already listed items, so a neighbour of several matched items is
    /// near-damaged once.
    /// </summary>
    private void AddNearItemsToList(List<BaseItem> nearItems)
    {
        foreach (BaseItem item in nearItems)
        {
            if (_alreadyDamageItems.Contains(item) || _itemsForNearDamage.Contains(item)) continue;
            _itemsForNearDamage.Add(item);
        }
    }


    /// <summary>
    /// Returns false and leaves the node untouched when the item was already claimed.
    /// </summary>
    private bool AddItemToNode(BaseItem item, DestroyNode node)
    {
        if (_alreadyDamageItems.Contains(item))
            return false;
        node.NodeType = DestroyNodeType.Item;
        node.Item = item;
        _alreadyDamageItems.Add(item);
        if (_itemsForNearDamage.Contains(item))
            _itemsForNearDamage.Remove(item);
        TryToAddBackItem(item, node);
        return true;
    }


    private IEnumerator InvokeCallback()
    {
        // A fixed 0.2 s pause comes before the callback. IsDestroying is cleared only after the
        // callback, so the callback still sees it as true.
        yield return new WaitForSeconds(0.2f);
        if (_callback != null)
            _callback();
        IsDestroying = false;
    }


    /// <summary>
    /// The 3x3 scan skips diagonals and the item itself, which leaves at most four orthogonal
    /// neighbours. For example, an item at (4,4) yields (3,4), (4,3), (4,5) and (5,4) when those
    /// cells hold items.
    /// </summary>
    private List<BaseItem> GetCross(BaseItem item)
    {
        List<BaseItem> items = new List<BaseItem>();
        for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
        {
            if (!_field.IsCorrectCoord(i)) continue;
            for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
            {
                if (!_field.IsCorrectCoord(j)) continue;
                if (i != item.Coords.I && j != item.Coords.J) continue;
                BaseItem baseItem = _field.Cells[i, j].Item;
                if (baseItem == null || baseItem == item) continue;
                items.Add(baseItem);
            }
        }
        return items;
    }


    /// <summary>
    /// Scans a fixed 9x9 field, skipping empty cells, cells under hiding blockers and items that
    /// cannot form combinations. The item itself can match here, but it is already claimed, so
    /// AddItemToGroup skips it.
    /// </summary>
    private List<BaseItem> GetSameColor(BaseItem item)
    {
        List<BaseItem> items = new List<BaseItem>();
        IColorable itemColorable = item.GetColorableProperty();
        for (int i = 0; i < 9; i++)
            for (int j = 0; j < 9; j++)
            {
                if (_field.Cells[i, j].Item == null || _field.Cells[i, j].IsUnderHidingBlocker()
                    || !_field.Cells[i, j].Item.CanComposeCombination()) continue;
                IColorable itemColorableProp = _field.Cells[i, j].Item.GetColorableProperty();
                if (itemColorableProp.Color == itemColorable.Color)
                    items.Add(_field.Cells[i, j].Item);
            }
        return items;
    }

    
    /// <summary>
    /// The full 3x3 block without the centre, empty cells or holes, which gives up to eight items.
    /// </summary>
    private List<BaseItem> GetSquare(BaseItem item)
    {
        List<BaseItem> items = new List<BaseItem>();
        for (int i = item.Coords.I - 1; i <= item.Coords.I + 1; i++)
        {
            if (!_field.IsCorrectCoord(i)) continue;
            for (int j = item.Coords.J - 1; j <= item.Coords.J + 1; j++)
            {
                if (!_field.IsCorrectCoord(j)) continue;
                BaseItem baseItem = _field.Cells[i, j].Item;
                if (baseItem == null) continue;
                if (_field.Cells[i, j].IsAnyHole() || baseItem == item) continue;
                items.Add(baseItem);
            }
        }
        return items;
    }


    private List<BaseItem> GetHorizontalLine(BaseItem item)
    {
        List<BaseItem> items = new List<BaseItem>();
        for (int i = 0; i < 9; i++)
        {
            BaseItem baseItem = _field.Cells[i, item.Coords.J].Item;
            if (baseItem == null || _field.Cells[i, item.Coords.J].IsAnyHole() || baseItem == item) continue;
            if (IsItemBlockLineDestroy(baseItem))
            {
                if (baseItem.Coords.I < item.Coords.I)
                {
                    items.Clear();
                    items.Add(baseItem);
                }
                else
                {
                    items.Add(baseItem);
                    break;
                }
            }
            else
               items.Add(baseItem);
        }
        return items;
    }


    /// <summary>
    /// Same wall rule as the horizontal scan, but with J varying at the item's fixed I.
    /// </summary>
    private List<BaseItem> GetVerticalLine(BaseItem item)
    {
        List<BaseItem> items = new List<BaseItem>();
        for (int i = 0; i < 9; i++) {
            BaseItem baseItem = _field.Cells[item.Coords.I, i].Item;
            if (baseItem == null || _field.Cells[item.Coords.I, i].IsAnyHole() || baseItem == item) continue;
            if (IsItemBlockLineDestroy(baseItem))
            {
                if (baseItem.Coords.J < item.Coords.J)
                {
                    items.Clear();
                    items.Add(baseItem);
                }
                else
                {
                    items.Add(baseItem);
                    break;
                }
            }
            else
                items.Add(baseItem);
        }
        return items;
    }


    private bool IsItemBlockLineDestroy(BaseItem item)
    {
        // Only a rune that is not under blockers stops a line.
        return item.ItemType == ItemType.Rune && !_field.GetCell(item.Coords).IsUnderBlockers();
    }
}
