/*
 * Represents one editor field cell that holds a stack of item views and a list of edge views, both
 * created by the items factory and parented to the cell's transform. Adding an item first clears
 * any same-type or conflicting items, then restacks everything by depth priority and fires the
 * matching signals. Removing an item fires generator, down-item or stone-eater signals. Edge
 * changes publish EdgeAdding/EdgeRemoving events unless the caller turns them off with a flag.
 * After changes, CheckCellState puts back a default tile under blockers, and Initialize must run
 * before the click listeners can forward any input.
 */
namespace LevelEditor.FieldArea
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using LevelEditor.Events;
    using LevelEditor.Signals;
    using Match3;
    using Match3.Models.Seasons.Levels.Rows;
    using Match3.Models.Seasons.Levels.Rows.Cells.Items;
    using Scenes.Match3.Fields;
    using Scenes.Match3.Items;
    using Scenes.Match3.Items.Components.Supers;
    using DrareRen;
    using UnityEngine;
    using Utils.Extensions;
    using Zenject;

    public class Cell : MonoBehaviour
    {
        [Inject]
        private readonly CellClickedSignal _cellClickedTrigger;
        [Inject]
        private readonly ItemsFactory _itemsFactory;
        [Inject]
        private readonly DownItemAddedSignal _downItemAddedTrigger;
        [Inject]
        private readonly DownItemRemovedSignal _downItemRemovedTrigger;
        [Inject]
        private readonly GeneratorRemovedSignal _generatorRemovedTrigger;
        [Inject]
        private readonly StoneEaterAddedSignal _stoneEaterAddedTrigger;
        [Inject]
        private readonly StoneEaterRemovedSignal _stoneEaterRemovedTrigger;
        
        [SerializeField]
        private tk2dSprite _background;
        [SerializeField]
        private List<CellClickListener> _clickListeners;

        /// <summary>
        /// Stays at its default value until Initialize assigns it, and every created item is
        /// initialized with it.
        /// </summary>
        private Coords _coords;
        
        private List<Item> _items = new List<Item>();
        private List<Item> _edges = new List<Item>();

        /// <summary>
        /// Set only by SetActive; while false, OnClicked and OnEnter drop all mouse input.
        /// </summary>
        public bool IsActive { get; private set; }
        public List<Item> Items => _items;
        public List<Item> Edges => _edges;

        public Coords Coords => _coords;

        public void Initialize(Coords coords)
        {
            _coords = coords;
            
            // Checkerboard shading from the parity of row plus column, e.g. (0,0) has sum 0 and is
            // light, while (0,1) has sum 1 and is dark.
            var color = (coords.Column + coords.Row) % 2 == 0 ? "field_back_light" : "field_back_dark";
            _background.SetSprite(color);
            
            // Until this runs, each listener's callbacks are null.
            _clickListeners.ForEach(c =>
            {
                c.Initialize(OnClicked, OnEnter);
            });
        }

        public void SetActive(bool value)
        {
            IsActive = value;
            gameObject.SetActive(IsActive);
            // Deactivating clears items and edges, and clearing edges also publishes EdgeRemoving
            // for every edge type.
            if (!value)
            {
                ClearAll();
            }
            else
            {
                // Seeds an empty active cell with the default tile (any color, simple super) so it
                // never shows bare.
                if (_items.Count == 0)
                {
                    AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(ItemColor.Any), new ItemModel.Param(SuperId.Simple)));
                }
            }
        }

        public Item AddItem(ItemModel itemModel)
        {
            // Either removes every item type in the conflict sets that contain this id, or just
            // any existing item of the same id.
            RemoveConflictingItems(itemModel);

            var item = _itemsFactory.GetItem(itemModel.ItemId);
            item.Initialize(itemModel, _coords);

            _items.Add(item);
            item.transform.parent = transform;
            
            // Restacks after the list changes so the new item gets its priority depth and the
            // current field mode's overrides.
            ArrangeItems();

            switch (itemModel.ItemId)
            {
                case ItemId.DownItem:
                    _downItemAddedTrigger.Fire();
                    break;
                case ItemId.StoneEater:
                    // Only the cell whose coords equal the item's GroupParentCoords fires, so the
                    // other cells of the group stay silent.
                    if (itemModel["GroupParentCoords"].ToCoords() == Coords)
                    {
                        _stoneEaterAddedTrigger.Fire();
                    }
                    break;
            }

            // May call AddItem again to put a default tile under a blocker.
            CheckCellState();

            return item;
        }

        public void AddEdge(DrareRen.Match3.EdgeType edgeType, ItemModel itemModel, bool addToAdjacentCell = true)
        {
            // Replacing an existing edge of this type, and the later EdgeAdding event, happen only
            // when the flag is true; with false, the edge is just appended.
            if (addToAdjacentCell)
            {
                RemoveEdge(edgeType);
            }

            var item = _itemsFactory.GetItem(itemModel.ItemId);
            item.Initialize(itemModel, _coords);

            _edges.Add(item);
            item.transform.parent = transform;
            
            ArrangeItems();

            if (addToAdjacentCell)
            {
                EventPublisher.Publish(new EdgeAdding(this, edgeType, itemModel));
            }
        }

        /// <summary>
        /// Removes the first item of this id. An item carrying GroupParentCoords is left in place
        /// unless ignoreGroupItems is set: a GroupItemRemoving event is published and no signal
        /// fires. Batch callers pass checkCellState false and run the check once at the end.
        /// </summary>
        public void RemoveItem(ItemId itemId, bool ignoreGroupItems = false, bool checkCellState = true)
        {
            var item = Items.FirstOrDefault(i => i.ItemModel.ItemId == itemId);
            if (item != null)
            { 
                // Captured before Destroy because the StoneEater case reads its GroupParentCoords
                // after removal.
                var itemModel = item.ItemModel;
                
                if (!ignoreGroupItems && item.ItemModel.ContainsParam("GroupParentCoords"))
                {
                    EventPublisher.Publish(new GroupItemRemoving(item));
                    return;
                }

                // Taken out of the list before restacking, so ArrangeItems no longer positions the
                // destroyed object.
                Items.Remove(item);
                Destroy(item.gameObject);
                ArrangeItems();
                
                switch (itemId)
                {
                    case ItemId.BugGenerator:
                        _generatorRemovedTrigger.Fire(ItemId.BugGenerator, _coords);
                        break;
                    case ItemId.OwlGenerator:
                        _generatorRemovedTrigger.Fire(ItemId.OwlGenerator, _coords);
                        break;
                    case ItemId.DownItem:
                        _downItemRemovedTrigger.Fire();
                        break;
                    case ItemId.ParrotGenerator:
                        _generatorRemovedTrigger.Fire(ItemId.ParrotGenerator, _coords);
                        break;
                    case ItemId.CatBox:
                        _generatorRemovedTrigger.Fire(ItemId.CatBox, _coords);
                        break;
                    case ItemId.StoneEater:
                        if (itemModel["GroupParentCoords"].ToCoords() == Coords)
                        {
                            _stoneEaterRemovedTrigger.Fire();
                        }
                        break;
                }
                
                if (checkCellState)
                {
                    CheckCellState();
                }
            }
        }

        public void RemoveEdge(DrareRen.Match3.EdgeType edgeType, bool tryToRemoveFromAdjacent = true)
        {
            var item = GetEdge(edgeType);
            if (item != null)
            {            
                Edges.Remove(item);
                Destroy(item.gameObject);
            }

            // Published even when this cell had no such edge, as long as the flag is true.
            if (tryToRemoveFromAdjacent)
            {
                EventPublisher.Publish(new EdgeRemoving(this, edgeType));
            }
        }

        public Item GetItem(ItemId itemId)
        {
            return Items.FirstOrDefault(i => i.ItemModel.ItemId == itemId);
        }

        public Item GetEdge(DrareRen.Match3.EdgeType edgeType)
        {
            // Matches on the model's "EdgeType" parameter string equal to the enum member's name.
            return Edges.FirstOrDefault(e => e.ItemModel["EdgeType"] == edgeType.ToString());
        }

        public bool ContainsEdge(DrareRen.Match3.EdgeType edgeType)
        {
            return GetEdge(edgeType) != null;
        }

        public void ClearAll()
        {
            ClearItems();
            ClearEdges();
        }

        public void ClearItems()
        {
            // Always removes the first element, so the list shrinks from the front. The cell check
            // is deferred to one call after the loop.
            while (Items.Count > 0)
            {
                RemoveItem(Items[0].ItemModel.ItemId, false, false);
            }

            CheckCellState();
        }

        public void ClearEdges()
        {
            // Goes over every EdgeType value, so an EdgeRemoving event is published for each one
            // whether or not that edge exists.
            var edgeTypes = Enum.GetValues(typeof(DrareRen.Match3.EdgeType));
            foreach (var edgeType in edgeTypes)
            {
                RemoveEdge((DrareRen.Match3.EdgeType)edgeType);
            }
        }

        public void ClearItemsExcept(List<ItemId> itemTypes)
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (itemTypes.Contains(Items[i].ItemModel.ItemId))
                {
                    continue;
                }

                RemoveItem(Items[i].ItemModel.ItemId, false, false);
                // Steps back because removal shifts the next item into index i.
                i--;
            }

            CheckCellState();
        }

        /// <summary>
        /// True only for an item with the same id, the same number of parameters and equal values
        /// for every key in the given model. The first full match returns.
        /// </summary>
        public bool ContainsSameItem(ItemModel itemModel)
        {
            foreach (var item in Items)
            {
                if (item.ItemModel.ItemId == itemModel.ItemId && item.ItemModel.Params.Count == itemModel.Params.Count)
                {
                    var same = true;
                    
                    foreach (var param in itemModel.Params)
                    {
                        if (param.Value != item.ItemModel[param.Key])
                        {
                            same = false;
                        }
                    }

                    if (same)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        public bool ContainsItemType(ItemId itemId)
        {
            return Items.Any(i => i.ItemModel.ItemId == itemId);
        }

        public void RemoveConflictingItems(ItemModel itemModel)
        {
            // Conflict groups are id sets from the match-3 mechanics database; e.g. if a group
            // holds ids A, B and C, adding A removes any A, B and C present.
            var conflictingItemsSets = DrareRen.Database.Match3.Mechanics.ConflictingItems
                .Where(g => g.Contains(itemModel.ItemId)).ToList();

            // if item does not require removing of other items
            if (conflictingItemsSets.Count == 0)
            {
                // With no conflict group, only a previous item of the same id is replaced.
                RemoveItem(itemModel.ItemId, false, false);
            }
            // if item does require removing of other items
            else
            {
                foreach (var conflictingItemsSet in conflictingItemsSets)
                {
                    conflictingItemsSet.ForEach(itemType =>
                    {
                        RemoveItem(itemType, false, false);
                    });
                }
            }
        }

        public void CheckCellState()
        {
            // Hiding blockers come from ItemsConstants, while not-hiding blockers and main items
            // come from the mechanics database.
            var hasBlocker = Items.Any(i => ItemsConstants.HidingBlockers.Contains(i.ItemModel.ItemId));
            var hasNotHidingBlocker = Items.Any(i => DrareRen.Database.Match3.Mechanics.NotHidingBlockers.Contains(i.ItemModel.ItemId));
            var hasMainItem = Items.Any(i => DrareRen.Database.Match3.Mechanics.MainItems.Contains(i.ItemModel.ItemId));

            // A blocker of either kind without a main item gets a default tile added beneath it. A
            // cell without blockers is left unchanged.
            if (hasBlocker || hasNotHidingBlocker)
            {
                if (!hasMainItem)
                {
                    AddItem(new ItemModel(ItemId.Tile, 
                        new ItemModel.Param(ItemColor.Any), 
                        new ItemModel.Param(SuperId.Simple)));
                }
            }
        }

        public bool IsHole()
        {
            return ContainsItemType(ItemId.ThroughHole) || ContainsItemType(ItemId.NotThroughHole);
        }
        
        public void ArrangeItems()
        {
            Items.ForEach(i =>
            {
                // Depth is -5 minus 5 times the item's priority, e.g. priority 2 gives z -15, so
                // higher priority means a more negative z.
                i.transform.localPosition = Vector3.zero.SetZ(-5 -5 * ItemsConstants.Priorities[i.ItemModel.ItemId]);
            });
            Edges.ForEach(i =>
            {
                // Null edges are skipped; items in the list are not checked this way.
                if (i != null)
                {
                    i.transform.localPosition = Vector3.zero.SetZ(-5 -5 * ItemsConstants.Priorities[i.ItemModel.ItemId]);
                }
            });

            // Resets transparency on every pass so leaving TransparentBlockers mode restores
            // opaque items.
            Items.ForEach(i => i.SwitchTransparentMode(false));

            switch (FieldModeSwitcher.Mode)
            {
                case FieldMode.Normal:
                    break;
                case FieldMode.Treasures:
                    var item = Items.FirstOrDefault(i => i.ItemModel.ItemId == ItemId.Treasure);
                    if (item != null)
                    {
                        // Treasure mode lifts the treasure to z -75, in front of other items.
                        item.transform.localPosition = new Vector3(0, 0, -75);
                    }
                    break;
                case FieldMode.TransparentBlockers:
                    // Intersect yields each blocker id once, and First then picks only the first
                    // item of that id.
                    var hidingBlockerTypes = Items.Select(i => i.ItemModel.ItemId).Intersect(ItemsConstants.HidingBlockers);
                    foreach (var hidingBlockerType in hidingBlockerTypes)
                    {
                        var hidingBlocker = Items.First(i => i.ItemModel.ItemId == hidingBlockerType);
                        hidingBlocker.SwitchTransparentMode(true);
                        // Puts transparent blockers at the fixed depth z -12.
                        hidingBlocker.transform.localPosition = new Vector3(0, 0, -12);
                    }
                    break;
            }
        }

        private void OnClicked(MouseButtonType mouseButtonType, DrareRen.Match3.EdgeType edgeType)
        {
            if (!IsActive) {
                return;
            }

            // Forwards as a Click carrying this cell's coords and the listener's edge type.
            _cellClickedTrigger.Fire(mouseButtonType, MouseActionType.Click, _coords, edgeType);
        }

        private void OnEnter(MouseButtonType mouseButtonType, DrareRen.Match3.EdgeType edgeType)
        {
            if (!IsActive) {
                return;
            }

            // Forwards as an Enter so dragging with a held button reaches each cell passed over.
            _cellClickedTrigger.Fire(mouseButtonType, MouseActionType.Enter, _coords, edgeType);
        }
    }
}
