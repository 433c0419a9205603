/*
 * Recycles item GameObjects per ItemId instead of instantiating them on each request. Initialize
 * registers the ReleaseItemHandler subscription and pre-creates 162 tiles (9 × 9 × 2). The getters
 * dequeue an inactive instance, creating one from its prefab when the queue is empty, then
 * activate it and initialize it under the view's parent. ReleaseItem deactivates an item and
 * queues it again, and Dispose removes the subscription.
 */
using System;
using System.Collections.Generic;
using Game_Legacy.GameField.EventHandlers;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Scripts.Models.Services;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;
using Zenject;

namespace Game_Legacy
{
    public class ItemsPool : IItemsPool, IInitializable, IDisposable
    {
        private const int FieldSize = 9;

        private readonly IInstantiator _instantiator;
        private readonly ItemsPoolView _view;

        /// <summary>
        /// Queues of inactive items keyed by the integer value of ItemId; a key exists once
        /// CreateItem has run for that id.
        /// </summary>
        private readonly Dictionary<int, Queue<BaseItem>> _pool = new Dictionary<int, Queue<BaseItem>>();

        public bool AppearNewItems { get; set; }
        
        public ItemsPool(ItemsPoolView view, IInstantiator instantiator)
        {
            _instantiator = instantiator;
            _view = view;
        }

        public void Initialize()
        {
            EventSubscriptions.Add<ReleaseItemHandler>();

            var itemCount = FieldSize * FieldSize * 2;
            for (int i = 0; i < itemCount; i++) CreateItem(ItemId.Tile);
        }

        public void Dispose() => EventSubscriptions.Remove<ReleaseItemHandler>();

        public BaseItem GetItem(ItemId itemId, ItemModel itemModel, Coords coords,
            ItemInitializationType initializationType)
        {
            var item = GetItem(itemId);

            item.Initialize(coords, itemModel, _view.ItemsParent, initializationType);
            // IsAppeared takes the AppearNewItems value at fetch time. Changing the flag later
            // doesn't affect items already handed out.
            item.IsAppeared = AppearNewItems;
            return item;
        }

        public BaseItem GetItemAndSetPosition(ItemId itemId, ItemModel itemModel, Coords coords, Vector3 position)
        {
            var item = GetItem(itemId);

            item.InitializeWithPosition(coords, itemModel, _view.ItemsParent, position);
            item.IsAppeared = AppearNewItems;
            return item;
        }

        public void ReleaseItem(BaseItem item)
        {
            item.Deactivate();
            // Throws KeyNotFoundException for an id that never went through CreateItem, so only
            // pool-made items can be released.
            _pool[(int) item.ItemId].Enqueue(item);
        }

        private BaseItem GetItem(ItemId itemId)
        {
            if (!_pool.ContainsKey((int) itemId) || _pool[(int) itemId].Count == 0)
                CreateItem(itemId);

            var item = _pool[(int) itemId].Dequeue();
            item.Activate();
            return item;
        }

        private void CreateItem(ItemId itemId)
        {
            if (!_pool.ContainsKey((int) itemId))
                _pool.Add((int) itemId, new Queue<BaseItem>());

            // The prefab is loaded from Resources at Game/Items/<ItemId>Prefab and instantiated
            // through the Zenject instantiator. The instance stays inactive until GetItem
            // activates it.
            var prefab = Resources.Load($"Game/Items/{itemId}Prefab", typeof(GameObject)) as GameObject;
            var obj = _instantiator.InstantiatePrefab(prefab);
            var item = obj.GetComponent<BaseItem>();
            item.gameObject.SetActive(false);
            _pool[(int) itemId].Enqueue(item);
        }
    }
}
