/*
 * Models one field cell: its main Item, an optional generator, substrates and blockers keyed by
 * item id, and edges keyed by edge type. Damage is layered. When any blocker is present, only the
 * blocker with the highest priority from ItemsPriority is hit. Otherwise the item is hit, and the
 * substrates are hit too unless the item has the SubstrateBlocker property. CountItemsToDamage
 * follows the same rules, so its count matches what Damage would touch.
 */
using System.Collections.Generic;
using System.Linq;
using Scenes.Match3.Fields;
using DrareRen;
using DrareRen.Match3;
using Scenes.Match3.Items;

namespace Game_Legacy.GameField
{
    public class Cell
    {
        private readonly ItemsPriority _itemsPriority;
        public BaseItem Item;
        public BaseGenerator Generator;
        public Dictionary<ItemId, BaseItem> Substrates = new Dictionary<ItemId, BaseItem>();
        public Dictionary<ItemId, BaseItem> Blockers = new Dictionary<ItemId, BaseItem>();
        public Dictionary<EdgeType, BaseEdge> Edges = new Dictionary<EdgeType, BaseEdge>();

        public Cell(ItemsPriority itemsPriority, Coords coords)
        {
            _itemsPriority = itemsPriority;
            Coords = coords;
        }

        public Coords Coords { get; private set; }

        public void Damage()
        {
            if (IsUnderBlockers())
            {
                // Only one blocker is damaged per call. With two blockers, the one with the higher
                // priority takes the hit and the other is left untouched.
                var itemType = _itemsPriority.GetItemTypeWithMaxPriority(Blockers.Keys.ToList());
                Blockers[itemType].Damage();
            }
            else
            {
                if (Item != null)
                    Item.Damage();
                // This is checked after Item.Damage, so it reflects whatever state that call
                // leaves the cell in.
                if (Substrates.Count > 0 && IsCanDamageSubstrate())
                {
                    // The keys are copied to an array so that the loop does not depend on the
                    // dictionary staying unchanged if a substrate's Damage alters it.
                    var keys = Substrates.Keys.ToArray();
                    for (int i = 0; i < keys.Length; i++)
                        Substrates[keys[i]].Damage();
                }
            }
        }

        /// <summary>
        /// Damage from an adjacent cell never reaches substrates: it hits the top-priority blocker,
        /// or else the item.
        /// </summary>
        public void DamageAsNear()
        {
            if (IsUnderBlockers())
            {
                var itemType = _itemsPriority.GetItemTypeWithMaxPriority(Blockers.Keys.ToList());
                Blockers[itemType].DamageAsNear();
            }
            else if (Item != null)
                Item.DamageAsNear();
        }

        public bool IsCanDamageSubstrate()
        {
            // True only when there are no blockers and there is either no item or an item without
            // SubstrateBlocker.
            return !IsUnderBlockers() && (Item == null || Item != null && !Item.HasProperty(ItemProperty.SubstrateBlocker));
        }

        public bool IsUnderBlockers()
        {
            return Blockers.Count > 0;
        }

        /// <summary>
        /// A hiding blocker is decided by ItemsPriority per blocker id; any one such blocker makes
        /// the result true.
        /// </summary>
        public bool IsUnderHidingBlocker()
        {
            foreach (var pair in Blockers)
            {
                if (_itemsPriority.IsHidingBlocker(pair.Key))
                    return true;
            }
            return false;
        }

        public bool IsAnyHole()
        {
            if (Item == null)
                return false;

            return Item.ItemId == ItemId.Hole || Item.ItemId == ItemId.NotThroughHole;
        }

        public bool ContainsStaticItem()
        {
            if (Item == null)
                return false;

            return Database.Match3.Mechanics.StaticItems.Contains(Item.ItemId);
        }

        /// <summary>
        /// The generator and the edges are ignored, so a cell that holds only those still counts as
        /// empty.
        /// </summary>
        public bool IsEmpty()
        {
            return Item == null && Substrates.Count == 0 && Blockers.Count == 0;
        }

        /// <summary>
        /// A key that is present with a null value counts as no edge.
        /// </summary>
        public bool ContainsEdge(EdgeType edgeType)
        {
            if (!Edges.ContainsKey(edgeType))
                return false;
            return Edges[edgeType] != null;
        }

        public IPortable GetPortableEdge(EdgeType edgeType)
        {
            if (!Edges.ContainsKey(edgeType))
                return null;
            var portable = Edges[edgeType].GetPortableProperty();
            return portable;
        }

        /// <summary>
        /// Blockers count as one no matter how many there are. For example, with no blockers, an
        /// item without SubstrateBlocker and two substrates, the count is 1 + 2 = 3.
        /// </summary>
        public int CountItemsToDamage()
        {
            int count = 0;
            if (IsUnderBlockers())
                count++;
            else
            {
                if (Item != null)
                    count++;
                if (IsCanDamageSubstrate())
                    count += Substrates.Count;
            }
            return count;
        }

        /// <summary>
        /// Checks in a fixed order: item, then a substrate, then a blocker. Which substrate or
        /// blocker is returned depends on dictionary enumeration order.
        /// </summary>
        public BaseItem GetAnything()
        {
            if (Item != null)
                return Item;
            if (Substrates.Count > 0)
                return Substrates.Values.First();
            if (Blockers.Count > 0)
                return Blockers.Values.First();
            return null;
        }

        /// <summary>
        /// Same as Damage except that the main item is never hit.
        /// </summary>
        public void DamageAllExceptItem()
        {
            if (IsUnderBlockers())
            {
                var itemType = _itemsPriority.GetItemTypeWithMaxPriority(Blockers.Keys.ToList());
                Blockers[itemType].Damage();
                return;
            }

            if (Substrates.Count > 0 && IsCanDamageSubstrate())
            {
                var keys = Substrates.Keys.ToArray();
                for (int i = 0; i < keys.Length; i++)
                    Substrates[keys[i]].Damage();
            }
        }
    }
}
