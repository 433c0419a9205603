/*
 * Holds the contents of one board cell and decides which of them take damage and which are drawn.
 * The main item, blockers, substrates and edges are kept separately, and each one is re-parented
 * under the cell's transform when added. Blockers take precedence: while any blocker is present,
 * damage goes only to the highest-priority blocker, and a hiding blocker also hides the main item
 * and substrates. Initialize must run before items are added, because every add copies the cell's
 * Coords onto the item. Mouse clicks, and mouse entry while the primary button is held, are passed
 * on as signals carrying this cell.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Match3.Fields.Cells.Signals;
using Match3.Items;
using Match3.Items.Generators;
using Match3.Items.Main;
using Match3.Items.Properties;
using Match3.Worlds;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Edges;
using DrareRen;
using DrareRen.Match3;
using UnityEngine;
using Utils;
using Zenject;

namespace Match3.Fields.Cells
{
    public class Cell : MonoBeh
    {
        [SerializeField] private tk2dSprite _sprite;
        [SerializeField] private CellBorders _cellBorders;
        public Generator Generator;

        /// <summary>
        /// Keyed by ItemId, so a cell holds at most one blocker or substrate of each id, and adding
        /// a second one with the same id throws from Dictionary.Add.
        /// </summary>
        public Dictionary<ItemId, IItem> Blockers = new Dictionary<ItemId, IItem>();
        public Dictionary<ItemId, IItem> Substrates = new Dictionary<ItemId, IItem>();
        public Dictionary<EdgeType, IEdge> Edges = new Dictionary<EdgeType, IEdge>();

        /// <summary>
        /// Filled by the DI container, which CellsFactory uses to instantiate cells; without it
        /// these stay null and the mouse handlers fail.
        /// </summary>
        [Inject] private readonly CellHasBeenClicked _cellHasBeenClicked;
        [Inject] private readonly CellHasBeenEntered _cellHasBeenEntered;

        public Coords Coords { get; private set; }

        public IMainItem Item { get; set; }

        /// <summary>
        /// Sets the coordinates that later adds copy onto items, and picks the checkerboard
        /// background.
        /// </summary>
        public void Initialize(Coords coords)
        {
            Coords = coords;
            SetupBack();
        }

        public void AddItemAsMain(IItem item)
        {
            // The cast throws InvalidCastException for an item that is not an IMainItem; any
            // previous Item reference is simply overwritten.
            Item = (IMainItem) item;
            Item.Coords = Coords;
            item.UnderTransform(transform);
            UpdateVisibility();
        }

        public void AddItemAsBlocker(IItem item)
        {
            Blockers.Add(item.ItemId, item);
            item.Coords = Coords;
            item.UnderTransform(transform);
            UpdateVisibility();
        }

        public void AddItemAsSubstrate(IItem item)
        {
            Substrates.Add(item.ItemId, item);
            item.Coords = Coords;
            item.UnderTransform(transform);
            UpdateVisibility();
        }

        /// <summary>
        /// Unlike the other adds, this does not refresh visibility; edges receive Show(true) the
        /// next time UpdateVisibility runs.
        /// </summary>
        public void AddItemAsEdge(IEdge edge, EdgeType edgeType)
        {
            Edges.Add(edgeType, edge);
            edge.Coords = Coords;
            edge.UnderTransform(transform);
        }

        /// <summary>
        /// Checks the main slot, then substrates, then blockers, and removes from the first match
        /// only; substrates and blockers are matched by ItemId, and an item not held here only
        /// triggers a visibility refresh.
        /// </summary>
        public void RemoveItem(IItem item)
        {
            if (Item == item)
            {
                Item = null;
            }
            else if (Substrates.ContainsKey(item.ItemId))
            {
                Substrates.Remove(item.ItemId);
            }
            else if (Blockers.ContainsKey(item.ItemId))
            {
                Blockers.Remove(item.ItemId);
            }

            UpdateVisibility();
        }

        public void HideBack() => _sprite.gameObject.SetActive(false);

        public bool IsHole()
        {
            // A main item with id Empty or NotThroughHole marks the cell as a hole; a cell with no
            // main item is not a hole.
            return Item != null && (Item.ItemId == ItemId.Empty || Item.ItemId == ItemId.NotThroughHole);
        }


        public bool IsEmpty() => Item == null && Substrates.Count == 0 && Blockers.Count == 0;

        public void SetupBorders(LevelWorld levelWorld, bool isLeftHole, bool isTopHole, bool isRightHole,
            bool isBottomHole)
        {
            _cellBorders.SetupBorders(levelWorld, IsHole(), isLeftHole, isTopHole, isRightHole, isBottomHole);
        }

        public bool IsUnderBlockers() => Blockers.Count > 0;

        public bool IsUnderHidingBlocker()
        {
            foreach (var item in Blockers)
            {
                if (ItemsConstants.HidingBlockers.Contains(item.Key))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Mirrors DirectDamage: with blockers present only the top blocker counts, giving 1;
        /// otherwise, for example, a main item that does not lock substrates plus 2 substrates
        /// gives 3.
        /// </summary>
        public int CountItemsToDamage()
        {
            var count = 0;

            if (IsUnderBlockers())
            {
                count++;
            }
            else
            {
                if (Item != null)
                {
                    count++;
                }

                if (IsCanDamageSubstrate())
                {
                    count += Substrates.Count;
                }
            }

            return count;
        }

        /// <summary>
        /// Near damage never reaches substrates, and the main item is spared while any blocker is
        /// present.
        /// </summary>
        public void NearDamage(Action<IItem, bool, float> callback)
        {
            if (IsUnderBlockers())
            {
                var idToDamage = ItemsConstants.GetItemIdWithMaxPriority(Blockers.Keys.ToList());
                Blockers[idToDamage].NearDamage(callback);
            }
            else if (Item != null)
            {
                Item.NearDamage(callback);
            }
        }

        public void DirectDamage(Action<IItem, bool, float> callback)
        {
            if (IsUnderBlockers())
            {
                var idToDamage = ItemsConstants.GetItemIdWithMaxPriority(Blockers.Keys.ToList());
                Blockers[idToDamage].DirectDamage(callback);
            }
            else
            {
                if (Item != null)
                {
                    Item.DirectDamage(callback);
                }

                // This check runs after the main item is damaged, so if that damage clears Item,
                // the substrate lock no longer applies.
                if (Substrates.Count > 0 && IsCanDamageSubstrate())
                {
                    // The keys are copied first so the loop stays valid if damage changes the
                    // Substrates dictionary, for example through RemoveItem.
                    var substrateIdsToDamage = Substrates.Keys.ToArray();
                    foreach (var substrateId in substrateIdsToDamage)
                    {
                        Substrates[substrateId].DirectDamage(callback);
                    }
                }
            }
        }

        /// <summary>
        /// Same as DirectDamage except that the main item is never damaged, although it can still
        /// block substrate damage through DoesLockSubstrates.
        /// </summary>
        public void DamageAllExceptItem(Action<IItem, bool, float> callback)
        {
            if (IsUnderBlockers())
            {
                var idToDamage = ItemsConstants.GetItemIdWithMaxPriority(Blockers.Keys.ToList());
                Blockers[idToDamage].DirectDamage(callback);
            }
            else
            {
                if (Substrates.Count > 0 && IsCanDamageSubstrate())
                {
                    var substrateIdsToDamage = Substrates.Keys.ToArray();
                    foreach (var substrateId in substrateIdsToDamage)
                    {
                        Substrates[substrateId].DirectDamage(callback);
                    }
                }
            }
        }

        public bool IsCanDamageSubstrate()
        {
            return !IsUnderBlockers() && (Item == null || (Item != null && !Item.DoesLockSubstrates));
        }

        public bool ContainsEdge(EdgeType edgeType)
        {
            return Edges.ContainsKey(edgeType) && Edges[edgeType] != null;
        }

        /// <summary>
        /// Returns null both when no edge of that type exists and when the stored edge does not
        /// implement IPortable.
        /// </summary>
        public IPortable GetPortableEdge(EdgeType edgeType)
        {
            if (!Edges.ContainsKey(edgeType))
            {
                return null;
            }

            var portableEdge = Edges[edgeType] as IPortable;
            return portableEdge;
        }

        public bool ContainsAtLeastOneItemWithId(ItemId itemId)
        {
            if (Item != null && Item.ItemId == itemId)
            {
                return true;
            }

            return Blockers.ContainsKey(itemId) || Substrates.ContainsKey(itemId);
        }

        /// <summary>
        /// Search order is blockers, then the main item, then substrates; an ItemId.Empty result
        /// from the priority lookup is treated as nothing found.
        /// </summary>
        public IItem GetItemWithMaxPriority()
        {
            var itemId = ItemsConstants.GetItemIdWithMaxPriority(Blockers.Keys.ToList());
            if (itemId != ItemId.Empty)
            {
                return Blockers[itemId];
            }

            if (Item != null)
            {
                return Item;
            }

            itemId = ItemsConstants.GetItemIdWithMaxPriority(Substrates.Keys.ToList());
            return itemId != ItemId.Empty ? Substrates[itemId] : null;
        }


        public bool ContainsStaticItem() =>
            Item != null && Database.Match3.Mechanics.StaticItems.Contains(Item.ItemId);

        /// <summary>
        /// Unity calls this when the pointer is pressed over the cell's collider.
        /// </summary>
        private void OnMouseDown() => _cellHasBeenClicked.Fire(this);

        private void OnMouseEnter()
        {
            // Entry only counts while the primary button is held, so dragging across cells fires
            // an event for each cell entered.
            if (!Input.GetMouseButton(0))
            {
                return;
            }

            _cellHasBeenEntered.Fire(this);
        }

        private void SetupBack()
        {
            // Alternates shades in a checkerboard: (0,0) has sum 0 and gets the light sprite,
            // while (1,0) has sum 1 and gets the dark one.
            var isWhite = (Coords.Row + Coords.Column) % 2 == 0;
            _sprite.SetSprite(isWhite ? "field_back_light" : "field_back_dark");
        }

        private void UpdateVisibility()
        {
            var isUnderHidingBlockers = IsUnderHidingBlocker();
            if (Item != null)
            {
                Item.Show(!isUnderHidingBlockers);
            }

            foreach (var substrate in Substrates.Values)
            {
                substrate.Show(!isUnderHidingBlockers);
            }

            foreach (var edge in Edges.Values)
            {
                edge.Show(true);
            }

            if (!isUnderHidingBlockers)
            {
                foreach (var blocker in Blockers)
                {
                    blocker.Value.Show(true);
                }
            }
            else
            {
                // When several hiding blockers are present, only the first one in dictionary order
                // stays visible and every other blocker is hidden.
                var hidingBlocker = Blockers.FirstOrDefault(b => ItemsConstants.HidingBlockers.Contains(b.Key)).Value;
                foreach (var blocker in Blockers.Values)
                {
                    blocker.Show(blocker == hidingBlocker);
                }
            }
        }
    }
}
