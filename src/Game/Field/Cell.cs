/*
 * One field cell with three layers: a main Item, Blockers over it and Substrates under it, with
 * each dictionary holding at most one item per type. When any blocker is present, damage goes to
 * the blocker type that ItemsPriority ranks highest; otherwise it goes to the main item. The query
 * methods report what covers or fills the cell.
 */
using System.Collections.Generic;
using System.Linq;
using Game.Damage;

namespace Game.Field
{
    public class Cell
    {
        private readonly ItemsPriority _itemsPriority;

        public BaseItem Item;
        public BaseGenerator Generator;
        public Dictionary<ItemType, BaseItem> Substrates = new Dictionary<ItemType, BaseItem>();
        public Dictionary<ItemType, BaseItem> Blockers = new Dictionary<ItemType, BaseItem>();

        public Cell(ItemsPriority itemsPriority)
        {
            _itemsPriority = itemsPriority;
        }

        /// <summary>
        /// Expects a main item when there are no blockers, since Item is used without a null check;
        /// DamageAsNear instead skips an empty cell.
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
                var itemType = _itemsPriority.GetItemTypeWithMaxPriority(Blockers.Keys.ToList());
                Blockers[itemType].DamageAsNear();
            }
            else if (Item != null)
            {
                Item.DamageAsNear();
            }
        }

        /// <summary>
        /// Substrate damage needs a main item with no blockers over it that lacks the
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
        
        public bool IsUnderHidingBlocker()
        {
            foreach (var blocker in Blockers)
            {
                if (_itemsPriority.IsHidingBlocker(blocker.Key))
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

            return Item.ItemType == ItemType.Hole ||
                   Item.ItemType == ItemType.RoundedHole;
        }
    }
}
