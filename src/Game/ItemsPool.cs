/*
 * Keeps one queue of reusable item objects per item type and hands them out initialized for a
 * cell. Initialize subscribes the release handler and prewarms 162 tiles, and Dispose removes the
 * subscription. Getting an item dequeues from its type's queue and instantiates a prefab only when
 * that queue is missing or empty. ReleaseItem deactivates an item and puts it back in its queue.
 */
using System.Collections.Generic;
using Game.Field.EventHandlers;
using UnityEngine;
using Zenject;

namespace Game
{
    public class ItemsPool : IItemsPool, IInitializable, System.IDisposable
    {
        private readonly IInstantiator _instantiator;
        private readonly ItemsPoolView _view;
        /// <summary>
        /// Keyed by the ItemType value cast to int; each queue holds inactive instances of that
        /// type.
        /// </summary>
        private Dictionary<int, Queue<BaseItem>> _pool = new Dictionary<int, Queue<BaseItem>>();

        public ItemsPool(ItemsPoolView view, IInstantiator instantiator)
        {
            _instantiator = instantiator;
            _view = view;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<ReleaseItemHandler>();
            var itemsCount = 162;
            for (int i = 0; i < itemsCount; i++)
            {
                CreateItem(ItemType.Tile);
            }
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<ReleaseItemHandler>();
        }

        /// <summary>
        /// Copied into IsAppeared of every item handed out by either public getter, so changing it
        /// affects only items obtained afterwards.
        /// </summary>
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
            // The type's queue must already exist, which holds for any item whose type has been
            // through CreateItem.
            _pool[(int)item.ItemType].Enqueue(item);
        }

        private BaseItem GetItem(ItemType itemType)
        {
            if (!_pool.ContainsKey((int)itemType) || _pool[(int)itemType].Count == 0)
            {
                CreateItem(itemType);
            }
            var item = _pool[(int)itemType].Dequeue();
            item.Activate();
            return item;
        }

        private void CreateItem(ItemType itemType)
        {
            if (!_pool.ContainsKey((int)itemType))
            {
                _pool.Add((int)itemType, new Queue<BaseItem>());
            }
            
            // The prefab path is built from the enum name; for example, ItemType.Tile loads
            // Items/TilePrefab.
            var prefab = Resources.Load("Items/" + itemType + "Prefab", typeof(GameObject)) as GameObject;
            var itemObject = _instantiator.InstantiatePrefab(prefab);

            var item = itemObject.GetComponent<BaseItem>();
            _pool[(int)itemType].Enqueue(item);
        }
    }
}
