/*
 * Releases totem groups once every totem in a group has reached level zero. Initialize walks the
 * grid and groups each cell's totem blocker by the GroupParentCoords stored in its item model.
 * Execute checks every group: for each finished group it fires the task and score signals once
 * using the first totem, releases each of its totems, and drops the group so it is not counted
 * again. Execute completes in one step and does not invoke the field-change callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Match3.Damage.Signals;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items.Blockers.Totems;
using Match3.Items.Main.Bombs;
using Match3.Scores.Signals;
using Match3.Tasks.Signals;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Signals;
using UnityEngine;
using Utils.Extensions;

namespace Match3.Mechanics.Totems
{
    public class TotemsMechanic : Mechanic
    {
        private readonly Field _field;
        private readonly CheckTaskForItem _checkTaskForItem;
        private readonly CheckScoreForItem _checkScoreForItem;
        private readonly ReleaseItem _releaseItem;
        /// <summary>
        /// Keyed by group parent coordinates; each list holds the totems of one group in row-major
        /// order of their cells.
        /// </summary>
        private readonly Dictionary<Coords, List<Totem>> _totems = new Dictionary<Coords, List<Totem>>();

        public TotemsMechanic(Field field, CheckTaskForItem checkTaskForItem, CheckScoreForItem checkScoreForItem, 
            ReleaseItem releaseItem)
        {
            _field = field;
            _checkTaskForItem = checkTaskForItem;
            _checkScoreForItem = checkScoreForItem;
            _releaseItem = releaseItem;
        }

        public override MechanicId MechanicId => MechanicId.Totem;

        public override IEnumerator Execute(Action onFieldChanged)
        {
            var doneTotems = new List<Coords>();
            
            foreach (var totemsGroup in _totems)
            {
                // A group is done only when each of its totems has Level 0; a single totem above
                // zero holds back the whole group.
                var allTotemsAreDone = totemsGroup.Value.All(p => p.Level == 0);

                if (!allTotemsAreDone)
                {
                    continue;
                }

                var firstTotem = totemsGroup.Value[0];
                
                // Task and score count the group once, through its first totem, while release runs
                // for every totem.
                _checkTaskForItem.Fire(firstTotem);
                _checkScoreForItem.Fire(firstTotem);
                
                totemsGroup.Value.ForEach(t => 
                {
                    _releaseItem.Fire(t);
                });
                
                doneTotems.Add(totemsGroup.Key);
            }

            // Removal waits until after the loop because a Dictionary cannot change while it is
            // being enumerated.
            doneTotems.ForEach(c => _totems.Remove(c));
            
            IsCompleted = true;

            yield break;
        }

        public override void Initialize()
        {
            base.Initialize();

            var cells = _field.Cells;
            var rowsCount = cells.GetLength(0);
            var columnsCount = cells.GetLength(1);

            for (var r = 0; r < rowsCount; r++)
            {
                for (var c = 0; c < columnsCount; c++)
                {
                    var cell = cells[r, c];

                    if (!cell.Blockers.ContainsKey(ItemId.Totem))
                    {
                        continue;
                    }
                    
                    var totem = (Totem) cell.Blockers[ItemId.Totem];
                    // Cells that share the same parent coordinates end up in one list; the first
                    // such cell creates the entry.
                    var parentCoords = totem.GetItemModel()["GroupParentCoords"].ToCoords();
                    
                    if (!_totems.ContainsKey(parentCoords))
                    {
                        _totems.Add(parentCoords, new List<Totem>());
                    }
                    
                    _totems[parentCoords].Add(totem);
                }
            }
        }
    }
}
