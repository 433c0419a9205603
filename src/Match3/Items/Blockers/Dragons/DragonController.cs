/*
 * Holds the ordered segments of one dragon and removes them one at a time when it is damaged.
 * InitializeParts must run first: it follows the Next links on the field from the head, reverses
 * the list so the head ends up last, and points every segment at this controller. Unless forced,
 * damage removes at most one segment until ResetDamageToggle is called.
 */
using System;
using System.Collections.Generic;
using Match3.Fields;
using Match3.Mechanics.Dragons;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Signals;

namespace Match3.Items.Blockers.Dragons
{
    public class DragonController
    {
        private readonly Field _field;
        private readonly ItemLevelHasBeenDecreased _itemLevelHasBeenDecreased;
        private bool _alreadyDamagedInThisIteration;

        /// <summary>
        /// Index 0 is the segment furthest from the head and the last index is the head, so the
        /// head is removed last.
        /// </summary>
        private readonly List<Dragon> _parts = new List<Dragon>();

        public bool WasDamagedInLastMove { get; set; }

        public DragonController(Field field, ItemLevelHasBeenDecreased itemLevelHasBeenDecreased)
        {
            _field = field;
            _itemLevelHasBeenDecreased = itemLevelHasBeenDecreased;
        }

        /// <summary>
        /// Keeps the head last and puts the new part just before it; the list must not be empty.
        /// </summary>
        public void InsertPartAfterHead(Dragon part)
        {
            var head = GetHead();
            _parts.RemoveAt(_parts.Count - 1);
            _parts.Add(part);
            _parts.Add(head);
        }

        public void InitializeParts(Dragon head)
        {
            _parts.Clear();
            AddPartsRecursively(head);
            _parts.Reverse();
            _parts.ForEach(delegate(Dragon item)
            {
                item.DragonController = this;
            });
        }

        public void DamageDragon(bool forceDamage = false)
        {
            if (forceDamage || !_alreadyDamagedInThisIteration)
            {
                // Requires at least one part; IsAlive reports whether any remain.
                _parts[0].Destroy();
                _parts.RemoveAt(0);
                _alreadyDamagedInThisIteration = true;
                WasDamagedInLastMove = true;
                _itemLevelHasBeenDecreased.Fire();
                // Counter on DragonsMechanic accessed through the type, so it totals removals
                // across every dragon.
                DragonsMechanic.DestroyedPartsCount++;
            }
        }

        public Dragon GetHead()
        {
            return _parts[_parts.Count - 1];
        }

        public void ResetDamageToggle()
        {
            _alreadyDamagedInThisIteration = false;
        }

        public bool IsAlive()
        {
            return _parts.Count > 0;
        }

        private void AddPartsRecursively(Dragon head)
        {
            _parts.Add(head);
            if (head.DragonModel.Next != null)
            {
                // Each Next cell must hold a Dragon blocker; recursion stops at the segment with
                // no Next.
                AddPartsRecursively(_field.GetCell(head.DragonModel.Next.Coords).Blockers[ItemId.Dragon] as Dragon);
            }
        }
    }
}
