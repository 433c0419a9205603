/*
 * Looks up item priorities and hiding-blocker membership in ItemsConstants, and picks the
 * highest-priority id or item from a set.
 */
using System.Collections.Generic;
using System.Linq;
using Scenes.Match3.Items;

namespace Game_Legacy
{
    public class ItemsPriority
    {
        public bool IsHidingBlocker(ItemId itemId) => ItemsConstants.HidingBlockers.Contains(itemId);

        public int GetPriority(ItemId itemId) => ItemsConstants.Priorities[itemId];

        /// <summary>
        /// The strictly-greater check means ties go to the entry met first while enumerating
        /// Priorities. Returns ItemId.Empty when none of the given ids has a priority.
        /// </summary>
        public ItemId GetItemTypeWithMaxPriority(List<ItemId> items)
        {
            var maxPriority = int.MinValue;
            var itemWithMaxPriority = ItemId.Empty;

            foreach (var current in ItemsConstants.Priorities)
            {
                if (!items.Contains(current.Key)) continue;

                if (current.Value > maxPriority)
                {
                    maxPriority = current.Value;
                    itemWithMaxPriority = current.Key;
                }
            }

            return itemWithMaxPriority;
        }

        public BaseItem GetItemWithMaxPriority(Dictionary<ItemId, BaseItem> items)
        {
            // If no key has a priority, itemId is ItemId.Empty and the indexer throws unless Empty
            // is itself a key.
            var itemId = GetItemTypeWithMaxPriority(items.Select(c => c.Key).ToList());
            return items[itemId];
        }
    }
}
