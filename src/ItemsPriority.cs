/*
 * Holds a fixed priority for each item type and picks the highest-priority type from a set. It
 * also names the types that count as hiding blockers. Both lists are filled by their initializers
 * and are marked so serialization leaves them alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public class ItemsPriority
{
    /// <summary>
    /// List order matters: it decides ties in GetItemTypeWithMaxPriority.
    /// </summary>
    [NonSerialized] 
    public List<PriorityData> Priorities = new List<PriorityData>()
    {
        new PriorityData(ItemType.Hole, 0),
        new PriorityData(ItemType.Tile, 1),
        new PriorityData(ItemType.Chest, 4),
        new PriorityData(ItemType.Cat, 2),
        new PriorityData(ItemType.Plate, 0),
        new PriorityData(ItemType.Owl, 1),
        new PriorityData(ItemType.DownItem, 1),
        new PriorityData(ItemType.Totem, 5),
        new PriorityData(ItemType.Bug, 1),
        new PriorityData(ItemType.CatBox, 2),
        new PriorityData(ItemType.Chain, 3),
        new PriorityData(ItemType.Rune, 1),
        new PriorityData(ItemType.Bomb, 1),
        new PriorityData(ItemType.Spirit, 1),
        new PriorityData(ItemType.Medallion, 1),
        new PriorityData(ItemType.Sand, 4),
        new PriorityData(ItemType.Clover, 1),
        new PriorityData(ItemType.RoundedHole, 0),
        new PriorityData(ItemType.Parrot, 1)
    };
    
    [NonSerialized]
    public List<ItemType> HidingBlockers = new List<ItemType>()
    {
        ItemType.Chest, 
        ItemType.Totem,
        ItemType.Sand
    };

    /// <summary>
    /// True only for Chest, Totem and Sand, unless the list is changed at runtime.
    /// </summary>
    public bool IsHidingBlocker(ItemType itemType)
    {
        return HidingBlockers.Contains(itemType);
    }

    public int GetPriority(ItemType itemType)
    {
        return Priorities.FirstOrDefault(c => c.ItemType == itemType).Priority;
    }
    
    public ItemType GetItemTypeWithMaxPriority(List<ItemType> items)
    {
        int maxPrior = Int32.MinValue;
        var result = ItemType.Empty;
        foreach (var priorityData in Priorities)
        {
            if (!items.Contains(priorityData.ItemType))
            {
                continue;
            }

            // The strict comparison keeps the earliest listed type on ties. Example: Tile and Owl
            // both have priority 1, so Tile wins. Chest and Sand both have 4, so Chest wins. If no
            // listed type is present, the result stays ItemType.Empty.
            if (priorityData.Priority > maxPrior)
            {
                maxPrior = priorityData.Priority;
                result = priorityData.ItemType;
            }
        }
        return result;
    }
    
    public BaseItem GetItemTypeWithMaxPriority(Dictionary<ItemType, BaseItem> items)
    {
        // The dictionary keys go through the list overload, and the winning type is used to look
        // up its item.
        var itemTypes = items.Select(c => c.Key).ToList();
        var itemType = GetItemTypeWithMaxPriority(itemTypes);
        
        return items[itemType];
    }

    [Serializable]
    public class PriorityData
    {
        public ItemType ItemType;
        public int Priority;
        
        public PriorityData(ItemType itemType, int priority)
        {
            ItemType = itemType;
            Priority = priority;
        }
    }
}
