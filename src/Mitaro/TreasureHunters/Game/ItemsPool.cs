/*
 * Recycles item game objects per item type so the field reuses them instead of instantiating new
 * ones. Initialize registers the release handler and creates 162 tiles up front. Each request
 * takes the most recently added free item of that type, creating one from a Resources prefab when
 * none is free, and initializes it with the given coordinates and data. ReleaseItem deactivates an
 * item and puts it back in its type's list.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Game.Field.EventHandlers;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Game
{
    public class ItemsPool : IItemsPool, IInitializable, IDisposable
    {
        private readonly IInstantiator _instantiator;
        private readonly ItemsPoolView _view;
        /// <summary>
        /// Free items keyed by the integer value of ItemType; a list may become empty, but its key
        /// stays once created.
        /// </summary>
        private Dictionary<int, List<BaseItem>> _pool = new Dictionary<int, List<BaseItem>>();

        public ItemsPool(ItemsPoolView view, IInstantiator instantiator)
        {
            _instantiator = instantiator;
            _view = view;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<ReleaseItemHandler>();
            const int preInstansiateCount = 162;
            for (var i = 0; i < preInstansiateCount; i++)
            {
                CreateItem(ItemType.Tile);
            }
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<ReleaseItemHandler>();
        }

        public bool AppearNewItems { get; set; }

        public BaseItem GetItem(ItemType itemType, BaseItemData data, ItemCoords coords, ItemInitializationType initializationType)
        {
            var item = GetItem(itemType);
            item.Initialize(coords, data, _view.ItemsParent, initializationType);
            item.IsAppeared = AppearNewItems;
            return item;
        }

        public BaseItem GetItemAndSetPosition(ItemType itemType, BaseItemData data, ItemCoords coords, Vector3 position)
        {
            var item = GetItem(itemType);
            item.InitializeWithPosition(coords, data, _view.ItemsParent, position);
            item.IsAppeared = AppearNewItems;
            return item;
        }

        public void ReleaseItem(BaseItem item)
        {
            item.Deactivate();
            // Expects a list for this item's type to exist already, which holds for any item
            // created by CreateItem.
            _pool[(int)item.ItemType].Add(item);
        }

        private BaseItem GetItem(ItemType itemType)
        {
            // A missing or empty list gets one fresh item, so the lines below always have an item
            // to take.
            if (!_pool.ContainsKey((int)itemType) || _pool[(int)itemType].Count == 0)
            {
                CreateItem(itemType); 
            }
            var list = _pool[(int)itemType];
            var last = list.Count - 1;
            var item = list[last];
            item.Activate();
            list.Remove(item);
            return item;
        }

        private void CreateItem(ItemType itemType)
        {
            if (!_pool.ContainsKey((int)itemType))
            {
                _pool.Add((int)itemType, new List<BaseItem>());
            }
            // The prefab path is built from the enum name, so ItemType.Tile loads
            // Items/TilePrefab; instantiating through Zenject lets the item receive its injected
            // fields.
            var originalResource = Resources.Load("Items/" + itemType + "Prefab", typeof(GameObject)) as GameObject;
            var originalItem = _instantiator.InstantiatePrefab(originalResource);
            var item = originalItem.GetComponent<BaseItem>();
            _pool[(int)itemType].Add(item);
        }
    }
}
