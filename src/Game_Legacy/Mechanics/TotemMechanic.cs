/*
 * Groups totem blockers by the group parent coords stored in each totem's item model. On each run
 * it releases every group whose totems have all reached level 0. Initialize builds the groups once
 * from the field. CheckTotems completes the task once per group, publishes a ReleaseItem event for
 * each of its totems and drops the group, so no group is handled twice.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.GameField;
using Game_Legacy.GameField.Events;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Utils.Extensions;

namespace Game_Legacy.Mechanics
{
    public class TotemMechanic : BaseMechanic
    {
        private readonly IField _field;
        /// <summary>
        /// Each list holds at least one totem, because a key is added only together with its first
        /// totem.
        /// </summary>
        private Dictionary<Coords, List<Totem>> _totems = new Dictionary<Coords, List<Totem>>();

        public TotemMechanic(IField field)
        {
            _field = field;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.Totem; }
        }

        public override void Initialize()
        {
            base.Initialize();
            Cell[,] cells = _field.Cells;
            int columns = cells.GetLength(0);
            int rows = cells.GetLength(1);
            for (int x = 0; x < columns; x++)
            {
                for (int y = 0; y < rows; y++)
                {
                    Cell cell = cells[x, y];
                    if (!cell.Blockers.ContainsKey(ItemId.Totem))
                    {
                        continue;
                    }

                    Totem totem = cell.Blockers[ItemId.Totem] as Totem;
                    // Totems with the same parent coords form one group.
                    Coords groupParentCoords = totem.ItemModel["GroupParentCoords"].ToCoords();
                    if (!_totems.ContainsKey(groupParentCoords))
                    {
                        _totems.Add(groupParentCoords, new List<Totem>());
                    }

                    _totems[groupParentCoords].Add(totem);
                }
            }
        }

        /// <summary>
        /// Does all its work synchronously, finishes in a single step and never reports a field
        /// change.
        /// </summary>
        public override IEnumerator Execute(Action onFieldChanged)
        {
            CheckTotems();
            yield break;
        }

        private void CheckTotems()
        {
            List<Coords> totemsForRemove = new List<Coords>();
            foreach (var pair in _totems)
            {
                // A group is released only when every totem in it is at level 0.
                bool isTotemsReady = pair.Value.All(p => p.Level == 0);
                if (!isTotemsReady)
                {
                    continue;
                }

                // Only the first totem of a group reports task progress, so each group counts
                // once.
                pair.Value[0].TryToCompleteTask();
                pair.Value.ForEach(p => EventPublisher.Publish(new ReleaseItem(p, 0f)));
                totemsForRemove.Add(pair.Key);
            }
            
            // Keys are removed after the loop, because removing from a dictionary while
            // enumerating it throws.
            totemsForRemove.ForEach(c =>
            {
                _totems.Remove(c);
            });

            IsCompleted = true;
        }
    }
}
