/*
 * Reuses item objects by type instead of creating and destroying them. It keeps a free list per
 * ItemType, pops the last free item on request and instantiates a new one from a Resources prefab
 * only when that list is empty. Released items are deactivated and pushed back. Zenject calls
 * Initialize and Dispose, which register and remove the event handler for item release.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

public class ItemsPool : IDisposable, IItemsPool, IInitializable
{
    public bool AppearNewItems { get; set; }

    private readonly IInstantiator _instantiator;
    private readonly ItemsPoolView _view;
    
    private Dictionary<ItemType, List<BaseItem>> _pool = new Dictionary<ItemType, List<BaseItem>>();    

    public ItemsPool(ItemsPoolView view, IInstantiator instantiator)
    {
        _instantiator = instantiator;
        _view = view;
    }

    public void Initialize()
    {
        EventSubscriptions.Add<EventHandlers.GameEventHandlers.ReleaseItemHandler>();
    }
    
    public void Dispose()
    {
        EventSubscriptions.Remove<EventHandlers.GameEventHandlers.ReleaseItemHandler>();
    }
    
    public BaseItem GetItem(ItemType itemType, BaseItemData data, ItemCoords coords, ItemInitializationType initializationType)
    {
        var item = GetItem(itemType);
        item.Initialize(coords, data, _view.ItemsParent, initializationType);
                
        // Every handed-out item takes the pool's current AppearNewItems setting, so callers set
        // that flag before requesting items.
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
        // The list for this type exists once any item of that type has been obtained from the
        // pool, because GetItem creates it.
        _pool[item.ItemType].Add(item);
    }

    private BaseItem GetItem(ItemType itemType)
    {
        if (!_pool.ContainsKey(itemType))
        {
            _pool.Add(itemType, new List<BaseItem>());
        }
        
        if (_pool[itemType].Count == 0)
        {
            CreateItem(itemType);
        }

        var poolList = _pool[itemType];
        // Taking the last element treats the list as a stack, so the most recently released item
        // is reused first.
        var lastPoolIndex = poolList.Count - 1;
        var poolItem = poolList[lastPoolIndex];
        poolItem.Activate();
        poolList.Remove(poolItem);
        
        return poolItem;
    }

    private void CreateItem(ItemType itemType)
    {        
        // The prefab path is built from the enum name, e.g. ItemType.Tile loads
        // "Items/TilePrefab". Instantiating through Zenject injects dependencies into the new
        // object.
        var prefab = Resources.Load($"Items/{itemType}Prefab", typeof(GameObject)) as GameObject;
        GameObject obj = _instantiator.InstantiatePrefab(prefab);
        BaseItem item = obj.GetComponent<BaseItem>();

        _pool[itemType].Add(item);
    }
}

public class ItemsPoolView : MonoBehaviour
{
    public Transform ItemsParent;
}
