/*
 * Tracks treasures laid as substrates over one or more cells and releases each treasure once none
 * of its cells has a Plate or Tina substrate. Initialize groups cells by each treasure piece's
 * TreasureCoords. On every run, CheckTreasures completes the task once per opened treasure through
 * its first cell, returns each cell's treasure piece to the items pool and drops the group, so it
 * is not handled again. TreasureMechanicItem is the list of cells for one treasure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.GameField;
using Game_Legacy.GameField.Events;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;

namespace Game_Legacy.Mechanics
{
    public class TreasureMechanic : BaseMechanic
    {
        private readonly IField _field;
        private readonly IItemsPool _itemsPool;
        private Dictionary<Coords, TreasureMechanicItem> _treasures = new Dictionary<Coords, TreasureMechanicItem>();

        public TreasureMechanic(IField field, IItemsPool itemsPool)
        {
            _field = field;
            _itemsPool = itemsPool;
        }

        public override MechanicType MechanicType
        {
            get { return MechanicType.Treasure; }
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
                    // Substrates is keyed by item id, so each cell contributes at most one
                    // treasure piece.
                    foreach (BaseItem item in cell.Substrates.Values)
                    {
                        if (item.ItemId != ItemId.Treasure)
                        {
                            continue;
                        }

                        Treasure treasure = (Treasure) item;
                        if (!_treasures.ContainsKey(treasure.TreasureCoords))
                        {
                            _treasures.Add(treasure.TreasureCoords, new TreasureMechanicItem());
                        }

                        _treasures[treasure.TreasureCoords].AddCell(cell);
                    }
                }
            }
        }

        /// <summary>
        /// Does its work synchronously and finishes in a single step without reporting a field
        /// change.
        /// </summary>
        public override IEnumerator Execute(Action onFieldChanged)
        {
            CheckTreasures();
            yield break;
        }

        private void CheckTreasures()
        {
            List<Coords> treasuresForRemove = new List<Coords>();
            foreach (var pair in _treasures)
            {
                if (!TreasureJustOpened(pair.Value))
                {
                    continue;
                }

                treasuresForRemove.Add(pair.Key);
                // One task completion per treasure, taken from its first cell; a group is created
                // only when its first cell is added, so this list is never empty.
                pair.Value.Cells[0].Substrates[ItemId.Treasure].TryToCompleteTask();

                foreach (Cell cell in pair.Value.Cells)
                {
                    BaseItem treasure = cell.Substrates[ItemId.Treasure];
                    _itemsPool.ReleaseItem(treasure);
                }
            }

            // Removal happens after the loop, because the dictionary cannot be changed while it is
            // enumerated.
            foreach (Coords coords in treasuresForRemove)
            {
                _treasures.Remove(coords);
            }

            IsCompleted = true;
        }

        /// <summary>
        /// True when no cell of the treasure still has a Plate or Tina substrate.
        /// </summary>
        private bool TreasureJustOpened(TreasureMechanicItem treasureMechanicItem)
        {
            foreach (Cell cell in treasureMechanicItem.Cells)
            {
                if (cell.Substrates.Any(s => s.Key == ItemId.Plate || s.Key == ItemId.Tina))
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Holds the cells covered by one treasure, in the order of the grid scan.
    /// </summary>
    public class TreasureMechanicItem
    {
        public TreasureMechanicItem()
        {
            Cells = new List<Cell>();
        }

        public List<Cell> Cells { get; private set; }

        public void AddCell(Cell cell)
        {
            Cells.Add(cell);
        }
    }
}
