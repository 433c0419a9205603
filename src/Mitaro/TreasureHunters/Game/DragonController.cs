/*
 * Keeps a dragon's segments in a list ordered tail first and head last, and destroys them one at a
 * time from the tail. InitializeParts must run first: it walks the Next links from the head
 * through the field model, reverses the list and assigns itself to every segment. DamageDragon
 * removes at most one segment until ResetDamageToggle is called, unless it is forced. The last
 * removal publishes a task check, while earlier ones add score.
 */
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Field.Events;
using Mitaro.TreasureHunters.Game.Mechanics.Signals;
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game
{
    public class DragonController
    {
        #region variables

        private readonly IFieldModel _fieldModel;
        private readonly DragonPartDestroyedSignal.Trigger _dragonPartDestroyedSignal;

        private List<Dragon> _parts = new List<Dragon>();
        private bool _alreadyDamagedInThisIteration = false;
        private bool _damagedInThisMove = false;

        #endregion


        #region constructors

        public DragonController(IFieldModel fieldModel, DragonPartDestroyedSignal.Trigger dragonPartDestroyedSignal)
        {
            _fieldModel = fieldModel;
            _dragonPartDestroyedSignal = dragonPartDestroyedSignal;
        }

        #endregion


        #region properties

        public bool DamagedInThisMove { get { return _damagedInThisMove; } set { _damagedInThisMove = value; } }

        #endregion


        #region public methods

        /// <summary>
        /// Appends the given segment and then follows its Next link, looking up the next segment as
        /// the Dragon blocker in the cell at those coordinates. The recursion is as deep as the
        /// number of segments.
        /// </summary>
        public void AddPartsRecursively(Dragon head)
        {
            _parts.Add(head);

            if (head.Data.Next != null)
                AddPartsRecursively(_fieldModel.GetCell(head.Data.Next.Coords).Blockers[ItemType.Dragon] as Dragon);
        }

        /// <summary>
        /// Moves the head off the end and puts part in its place, so the list ends with part
        /// followed by the head. An empty list makes GetHead throw.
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

            _parts.ForEach(c => c.DragonController = this);
        }

        public void DamageDragon(bool forceDamage = false)
        {
            if (!forceDamage && _alreadyDamagedInThisIteration)
                return;

            // Index 0 is the tail after InitializeParts reverses the list, so damage eats the
            // dragon from the tail toward the head.
            var damagedItem = _parts[0];
            _parts[0].Destroy();
            _parts.RemoveAt(0);

            if (_parts.Count == 0)
                EventPublisher.Publish(new CheckTaskEvent(damagedItem, true));
            else                   
                EventPublisher.Publish(new AddPointToScoreEvent(damagedItem));

            _alreadyDamagedInThisIteration = true;
            DamagedInThisMove = true;
            _dragonPartDestroyedSignal.Fire();
        }

        public void DestroyDragon()
        {
            // Forcing bypasses the per-iteration toggle, so every remaining segment is destroyed
            // in turn.
            while (IsAlive())
                DamageDragon(true);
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

        #endregion
    }
}
