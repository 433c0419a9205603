/*
 * Owns a dragon's segments in one list, with the far tail at index 0 and the head last.
 * InitializeParts walks Next links from the head through the field's Dragon blockers, reverses the
 * list, and points every part back at this controller. DamageDragon removes parts from the tail
 * end, one per call. It is throttled to one hit until ResetDamageToggle is called, unless forced,
 * and it sets DamagedInThisMove, which callers clear through the setter.
 */
using System.Collections.Generic;
using Game_Legacy.Damage.Signals;
using Game_Legacy.GameField;
using Game_Legacy.GameField.Events;
using Game_Legacy.Mechanics.Signals;
using Scenes.Match3.Items;

namespace Game_Legacy
{
    public class DragonController
    {
        private readonly IField _field;
        private readonly List<Dragon> _parts = new List<Dragon>();
        private readonly DragonPartDestroyedSignal _dragonPartDestroyedSignal;
        private readonly ItemLevelDecreasedSignal _itemLevelDecreasedSignal;
        private bool _alreadyDamagedInThisIteration;
        private bool _damagedInThisMove;

        public DragonController(IField field,
            DragonPartDestroyedSignal dragonPartDestroyedSignal,
            ItemLevelDecreasedSignal itemLevelDecreasedSignal)
        {
            _field = field;
            _dragonPartDestroyedSignal = dragonPartDestroyedSignal;
            _itemLevelDecreasedSignal = itemLevelDecreasedSignal;
        }

        public bool DamagedInThisMove
        {
            get { return _damagedInThisMove; }
            set { _damagedInThisMove = value; }
        }

        /// <summary>
        /// Follows Next links recursively. Every Next coordinate must hold a Dragon under the
        /// Dragon blocker key.
        /// </summary>
        public void AddPartsRecursively(Dragon head)
        {
            _parts.Add(head);

            if (head.DragonModel.Next != null)
            {
                AddPartsRecursively(_field.GetCell(head.DragonModel.Next.Coords).Blockers[ItemId.Dragon] as Dragon);
            }
        }

        /// <summary>
        /// Requires at least one part. Example: [t2, t1, h] becomes [t2, t1, p, h].
        /// </summary>
        public void InsertPartAfterHead(Dragon part)
        {
            var lastHead = GetHead();

            _parts.RemoveAt(_parts.Count - 1);

            _parts.Add(part);
            _parts.Add(lastHead);
        }

        public void InitializeParts(Dragon head)
        {
            _parts.Clear();
            AddPartsRecursively(head);
            // After the head-first walk, reversing puts the head last for GetHead and the far tail
            // first for DamageDragon.
            _parts.Reverse();
            _parts.ForEach(c => c.DragonController = this);
        }

        /// <summary>
        /// Each hit removes one part, publishes a score event for it, and fires both signals once.
        /// With an empty list, _parts[0] throws ArgumentOutOfRangeException.
        /// </summary>
        public void DamageDragon(bool forceDamage = false)
        {
            if (!forceDamage && _alreadyDamagedInThisIteration)
            {
                return;
            }

            // Captured before RemoveAt so the score event refers to the destroyed part.
            var part = _parts[0];

            _parts[0].Destroy();
            _parts.RemoveAt(0);
            EventPublisher.Publish(new AddPointToScoreEvent(part));

            _alreadyDamagedInThisIteration = true;
            DamagedInThisMove = true;
            
            _dragonPartDestroyedSignal.Fire();
            _itemLevelDecreasedSignal.Fire();
        }

        public void DestroyDragon()
        {
            // Forced hits ignore the throttle, so the loop removes every part and fires the
            // signals once per part.
            while(IsAlive())
            {
                DamageDragon(true);
            }
        }

        /// <summary>
        /// Requires a non-empty list.
        /// </summary>
        public Dragon GetHead()
        {
            return _parts[_parts.Count - 1];
        }

        /// <summary>
        /// Must be called between iterations, or DamageDragon without force stays blocked.
        /// </summary>
        public void ResetDamageToggle()
        {
            _alreadyDamagedInThisIteration = false;
        }

        public bool IsAlive()
        {
            return _parts.Count > 0;
        }
    }
}
