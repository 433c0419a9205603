/*
 * Pool of board items. GetItem fetches an item of a type with its data and coordinates, marked
 * AtStart or AtRuntime; GetItemAndSetPosition also places it at a world position; ReleaseItem
 * returns it. AppearNewItems is a settable flag.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game
{
    public interface IItemsPool
    {
        bool AppearNewItems { get; set; }
        BaseItem GetItem(ItemType itemType, 
                         BaseItemData data, 
                         ItemCoords coords, 
                         ItemInitializationType initializationType);
        BaseItem GetItemAndSetPosition(ItemType itemType, BaseItemData data, ItemCoords coords, Vector3 position);
        void ReleaseItem(BaseItem item);
    }
}
