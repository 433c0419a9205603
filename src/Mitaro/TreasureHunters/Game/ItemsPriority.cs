/*
 * Ranks item types so that one type can be picked out of several, and lists the types that count
 * as hiding blockers. The ranking walks the fixed Priorities list in order and keeps the highest
 * value. The dictionary variant then uses the winning type to look up the matching item.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Mitaro.TreasureHunters.Game
{
    public class ItemsPriority
    {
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

        /// <summary>
        /// Order matters here: on equal priority, the earlier entry wins in
        /// GetItemTypeWithMaxPriority.
        /// </summary>
        [NonSerialized]
        public List<PriorityData> Priorities = new List<PriorityData>
        {
            new PriorityData(ItemType.Hole, 0),
            new PriorityData(ItemType.Tile, 1),
            new PriorityData(ItemType.Chest, 4),
            new PriorityData(ItemType.Cat, 2),
            new PriorityData(ItemType.Plate, 0),
            new PriorityData(ItemType.Owl, 1),
            new PriorityData(ItemType.DownItem, 1),
            new PriorityData(ItemType.Totem, 5),
            new PriorityData(ItemType.Bug, 2),
            new PriorityData(ItemType.CatBox, 2),
            new PriorityData(ItemType.Chain, 3),
            new PriorityData(ItemType.Rune, 1),
            new PriorityData(ItemType.Bomb, 1),
            new PriorityData(ItemType.Spirit, 1),
            new PriorityData(ItemType.Medallion, 1),
            new PriorityData(ItemType.Sand, 4),
            new PriorityData(ItemType.Clover, 1),
            new PriorityData(ItemType.RoundedHole, 0),
            new PriorityData(ItemType.Parrot, 1),
            new PriorityData(ItemType.Sphere, 1),
            new PriorityData(ItemType.Dragon, 5),
            new PriorityData(ItemType.StoneEater, 5),
            new PriorityData(ItemType.Treasure, 0)
        };

        [NonSerialized]
        public List<ItemType> HidingBlockers = new List<ItemType>
        {
            ItemType.Chest, ItemType.Totem, ItemType.Sand, ItemType.Dragon, ItemType.StoneEater
        };

        public bool IsHidingBlocker(ItemType itemType)
        {
            return HidingBlockers.Contains(itemType);
        }

        public int GetPriority(ItemType itemType)
        {
            // The type must be listed in Priorities; for an unlisted type, FirstOrDefault returns
            // null and reading Priority throws.
            var item = Priorities.FirstOrDefault(c => c.ItemType == itemType);
            return item.Priority;
        }

        public ItemType GetItemTypeWithMaxPriority(List<ItemType> items)
        {
            var maxPriority = int.MinValue;
            var resultType = ItemType.Empty;
            foreach (var item in Priorities)
            {
                if (!items.Contains(item.ItemType))
                {
                    continue;
                }
                // The strict comparison keeps the first listed type on ties. For Chest and Sand,
                // both 4, Chest is returned; for Tile and Hole, Tile with 1 beats Hole with 0. If
                // none of the given types is listed, ItemType.Empty comes back.
                if (item.Priority > maxPriority)
                {
                    maxPriority = item.Priority;
                    resultType = item.ItemType;
                }
            }
            return resultType;
        }

        public BaseItem GetItemWithMaxPriority(Dictionary<ItemType, BaseItem> items)
        {
            var type = GetItemTypeWithMaxPriority(items.Select(c => c.Key).ToList());
            // At least one key must appear in Priorities; otherwise the lookup is done with
            // ItemType.Empty.
            return items[type];
        }
    }
}
