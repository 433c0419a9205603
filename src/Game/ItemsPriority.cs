/*
 * Ranks item types by a fixed priority table and separately lists the types treated as hiding
 * blockers. Both lists are marked NonSerialized, so their values come from the initializers below.
 * The max-priority helpers pick the highest-ranked type present among the given candidates.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Game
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
        /// Order matters: ties go to the entry listed first. A type must appear here for
        /// GetPriority to work, since a missing type makes FirstOrDefault return null before
        /// Priority is read.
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
            new PriorityData(ItemType.Treasure, 0),
            new PriorityData(ItemType.Wall, 5),
            new PriorityData(ItemType.Skull, 4),
            new PriorityData(ItemType.SpinnerCell, 0),
        };

        /// <summary>
        /// Kept apart from Priorities, yet its seven types are exactly the ones ranked 4 or 5
        /// there. Editing one list does not update the other.
        /// </summary>
        [NonSerialized]
        public List<ItemType> HidingBlockers = new List<ItemType>
        {
            ItemType.Chest,
            ItemType.Totem,
            ItemType.Sand,
            ItemType.Dragon,
            ItemType.StoneEater,
            ItemType.Wall,
            ItemType.Skull
        };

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
            // Candidates are checked in Priorities order with a strict greater-than. So for Cat
            // and Bug, both 2, Cat wins; Chest at 4 beats Chain at 3.
            int maxPriority = int.MinValue;
            ItemType maxItemType = ItemType.Empty;
            foreach (var priority in Priorities)
            {
                if (!items.Contains(priority.ItemType))
                    continue;

                if (priority.Priority > maxPriority)
                {
                    maxPriority = priority.Priority;
                    maxItemType = priority.ItemType;
                }
            }
            // ItemType.Empty comes back when no candidate appears in Priorities, including for an
            // empty list.
            return maxItemType;
        }

        public BaseItem GetItemWithMaxPriority(Dictionary<ItemType, BaseItem> items)
        {
            // The dictionary is indexed with the winning type, so a result of ItemType.Empty needs
            // an Empty key to succeed.
            var itemTypeWithMaxPriority = GetItemTypeWithMaxPriority(items.Select(c => c.Key).ToList());
            return items[itemTypeWithMaxPriority];
        }
    }
}
