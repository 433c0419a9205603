/*
 * Opens treasures once the plates and tina over them are gone. Initialize groups every cell that
 * has a treasure substrate into a FullTreasure keyed by the substrate's TreasureCoords. Each
 * Execute checks every treasure: one whose cells all lack Plate and Tina substrates fires the task
 * and score signals once, plays a sound, returns each cell's treasure substrate to the pool, and
 * is then dropped. The mechanic finishes in one step without reporting a field change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items.Pool;
using Match3.Items.Substrates.Treasures;
using Match3.Scores.Signals;
using Sounds;
using Match3.Tasks.Signals;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using UnityEngine;

namespace Scenes.Match3.Mechanics.Treasures
{
    public class TreasureMechanic : global::Match3.Mechanics.Mechanic
    {
        private readonly Field _field;
        private readonly ItemsPool _itemsPool;
        private readonly CheckTaskForItem _checkTaskForItem;
        private readonly CheckScoreForItem _checkScoreForItem;
        /// <summary>
        /// Keyed by TreasureCoords; a multi-cell treasure maps to one FullTreasure that holds its
        /// cells in row-major order.
        /// </summary>
        private readonly Dictionary<Coords, FullTreasure> _treasures = new Dictionary<Coords, FullTreasure>();


        public TreasureMechanic(Field field, ItemsPool itemsPool, CheckTaskForItem checkTaskForItem,
            CheckScoreForItem checkScoreForItem)
        {
            _field = field;
            _itemsPool = itemsPool;
            _checkTaskForItem = checkTaskForItem;
            _checkScoreForItem = checkScoreForItem;
        }

        public override global::Match3.Mechanics.MechanicId MechanicId => global::Match3.Mechanics.MechanicId.Treasure;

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

                    // Only substrates whose ItemId is Treasure are taken, and a cell is added once
                    // for each such substrate.
                    foreach (var substrate in cell.Substrates.Values)
                    {
                        if (substrate.ItemId != ItemId.Treasure)
                        {
                            continue;
                        }

                        var treasure = (Treasure) substrate;

                        if (!_treasures.ContainsKey(treasure.TreasureCoords))
                        {
                            _treasures.Add(treasure.TreasureCoords, new FullTreasure());
                        }

                        _treasures[treasure.TreasureCoords].AddCell(cell);
                    }
                }
            }
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            CheckTreasures();
            yield break;
        }

        private void CheckTreasures()
        {
            var openedTreasures = new List<Coords>();

            foreach (var treasure in _treasures)
            {
                // An opened treasure is removed below, so it fires at most once.
                if (!TreasureJustOpened(treasure.Value))
                {
                    continue;
                }

                openedTreasures.Add(treasure.Key);
                
                // Task and score use the first cell's treasure substrate to stand for the whole
                // treasure, while every cell's substrate is released.
                _checkTaskForItem.Fire(treasure.Value.Cells[0].Substrates[ItemId.Treasure]);
                _checkScoreForItem.Fire(treasure.Value.Cells[0].Substrates[ItemId.Treasure]);
                
                SoundsPlayer.Play(SoundId.Totem);

                foreach (var cell in treasure.Value.Cells)
                {
                    var item = cell.Substrates[ItemId.Treasure];
                    _itemsPool.Release(item, ItemId.Treasure);
                }
            }

            // Removal happens after the loop because the dictionary cannot change inside its own
            // foreach.
            foreach (var coords in openedTreasures)
            {
                _treasures.Remove(coords);
            }

            IsCompleted = true;
        }

        /// <summary>
        /// Returns false as soon as any cell still has a Plate or Tina substrate. Example: a 2x2
        /// treasure with a plate left on one cell stays closed, and once that plate is gone the
        /// next Execute opens it. An empty cell list returns true.
        /// </summary>
        private static bool TreasureJustOpened(FullTreasure fullTreasure)
        {
            foreach (var cell in fullTreasure.Cells)
            {
                if (cell.Substrates.Any(s => s.Key == ItemId.Plate || s.Key == ItemId.Tina))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
