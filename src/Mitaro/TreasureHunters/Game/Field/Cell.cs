/*
 * State of one field cell: at most one main Item, plus substrates and blockers each keyed by item
 * type, so a cell holds at most one of each type. While any blocker is present, damage goes to the
 * blocker whose type ItemsPriority ranks highest. The main item is reached only when no blockers
 * remain.
 */
using System.Collections.Generic;
using System.Linq;
using Mitaro.TreasureHunters.Game.Damage;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Field
{
    public class Cell
    {
        private readonly ItemsPriority _itemsPriority;

        public BaseItem Item;

        public Dictionary<ItemType, BaseItem> Substrates = new Dictionary<ItemType, BaseItem>();
        
        public Dictionary<ItemType, BaseItem> Blockers = new Dictionary<ItemType, BaseItem>();
        public BaseGenerator Generator;

        public Cell(ItemsPriority itemsPriority)
        {
            _itemsPriority = itemsPriority;
        }

        /// <summary>
        /// Item is used without a null check here, unlike in DamageAsNear, so a call needs a main
        /// item whenever the cell has no blockers.
        /// </summary>
        public void Damage(DestroyGroupType destroyGroupType)
        {
            if (IsUnderBlockers())
            {
                var itemType = _itemsPriority.GetItemTypeWithMaxPriority(Blockers.Keys.ToList());
                Blockers[itemType].Damage();
            }
            else
            {
                Item.Damage();
            }
        }

        public void DamageAsNear()
        {
            if (IsUnderBlockers())
            {
                ItemType itemType = _itemsPriority.GetItemTypeWithMaxPriority(Blockers.Keys.ToList());
                Blockers[itemType].DamageAsNear();
            }
            else if (Item != null)
            {
                Item.DamageAsNear();
            }
        }

        /// <summary>
        /// Substrates can be damaged only through a cell with no blockers whose main item lacks the
        /// SubstrateBlocker property; an empty cell returns false.
        /// </summary>
        public bool IsCanDamageSubstrate()
        {
            return !IsUnderBlockers() && Item != null && !Item.HasProperty(ItemProperty.SubstrateBlocker);
        }

        public bool IsUnderBlockers()
        {
            return Blockers.Count > 0;
        }

        /// <summary>
        /// True as soon as any blocker's type is one that ItemsPriority marks as hiding.
        /// </summary>
        public bool IsUnderHidingBlocker()
        {
            foreach (var pair in Blockers)
            {
                if (_itemsPriority.IsHidingBlocker(pair.Key))
                {
                    return true;
                }
            }

            return false;
        }
        
        public bool IsAnyHole()
        {
	        if (Item == null)
	        {
		        return false;
	        }

	        return Item.ItemType == ItemType.Hole || Item.ItemType == ItemType.RoundedHole;
        }
    }
}
