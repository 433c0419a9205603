/*
 * One board cell with three layers: a main Item, a Substrate under it, and Blockers keyed by item
 * type, so each blocker type appears at most once. Damage goes to the highest-priority blocker
 * when any blockers exist, and otherwise to the main item. ItemsPriority also decides which
 * blocker types hide the cell's contents.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Cell
{
    private readonly ItemsPriority _itemsPriority;

    public BaseItem Item;
    public BaseItem Substrate;
    public BaseGenerator Generator;
    public Dictionary<ItemType, BaseItem> Blockers = new Dictionary<ItemType, BaseItem>();

    public Cell(ItemsPriority itemsPriority)
    {
        _itemsPriority = itemsPriority;
    }

    public void Damage()
    {
        if (IsUnderBlockers())
        {
            // ItemsPriority picks one of the blocker types present, and only that blocker takes
            // the hit; the other blockers stay untouched.
            var rockedItems = _itemsPriority.GetItemTypeWithMaxPriority(Blockers.Keys.ToList());
            Blockers[rockedItems].Damage();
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
            var rockedItems = _itemsPriority.GetItemTypeWithMaxPriority(Blockers.Keys.ToList());
            Blockers[rockedItems].DamageAsNear();
        }
        else if (Item != null)
        {
            // Reached only when there are no blockers and Item is non-null, so nearby damage to an
            // empty cell does nothing.
            Item.DamageAsNear();
        }
    }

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
        
        return Item.ItemType == ItemType.Hole || Item.ItemType == ItemType.RoundedHole;
    }
}
