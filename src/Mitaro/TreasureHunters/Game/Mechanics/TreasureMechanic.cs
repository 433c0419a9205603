/*
 * Tracks treasures keyed by their generator's coordinates and opens each one once no plate over
 * its cells has a level above zero. Initialize groups the cell of every Treasure substrate under
 * the generator coordinates stored in its TreasureData. Execute scans those groups and starts the
 * task check on the treasures in each newly opened generator cell. It removes those groups so each
 * opens once, then waits for every started animation to call back before marking the mechanic
 * completed.
 */
using Mitaro.TreasureHunters.Game.Field;
using Mitaro.TreasureHunters.Game.Mechanics.EventHandlers;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.Mechanics
{
    public class TreasureMechanic : BaseMechanic, ITreasureMechanic
    {
        #region Fields

        private readonly IFieldModel _fieldModel;
        private readonly ItemsPriority _itemsPriority;
        private Dictionary<ItemCoords, TreasureMechanicItem> _treasures;

        #endregion Fields

        #region Constructors

        public TreasureMechanic(IFieldModel fieldModel, ItemsPriority itemsPriority)
        {
            _fieldModel = fieldModel;
            _itemsPriority = itemsPriority;
        }

        #endregion Constructors

        #region Public methods

        public override MechanicType MechanicType
        {
            get { return MechanicType.Treasure; }
        }

        public override void Initialize()
        {
            base.Initialize();
            EventSubscriptions.Add<InitializeTreasures>();
            // ToDictionary throws if two generators share coordinates; each generator starts with
            // an empty cell group.
            Dictionary<ItemCoords, TreasureMechanicItem> allTreasures = _fieldModel.GetAllGenerators<TreasureGenerator>(GeneratorType.Treasure).ToDictionary(i => i.Coords, i => new TreasureMechanicItem());
            Cell cell;
            Cell[,] cells = _fieldModel.Cells;
            int rows = cells.GetLength(0);
            int columns = cells.GetLength(1);

            for (int i = 0; i < rows; i++)
                for (int j = 0; j < columns; j++)
                {
                    cell = cells[i, j];
                    foreach (BaseItem item in cell.Substrates.Values)
                        if (item.ItemType == ItemType.Treasure)
                        {
                            Treasure treasure = (Treasure)item;
                            // Every Treasure's TreasureCoords must match a generator key, or the
                            // indexer throws KeyNotFoundException. Several cells can share one
                            // key, which forms a multi-cell treasure.
                            allTreasures[treasure.TreasureData.TreasureCoords].AddCell(cell);
                        }
                }

            _treasures = allTreasures;
        }

        public override void Dispose()
        {
            base.Dispose();
            EventSubscriptions.Remove<InitializeTreasures>();
        }

        public override IEnumerator Execute()
        {
            yield return CoroutineExtensions.Execute(CheckTreasures());
        }

        /// <summary>
        /// Calls Initialize on every Treasure substrate on the field, separately from the
        /// mechanic's own Initialize above.
        /// </summary>
        public void InitializeTreasures()
        {
            List<Treasure> treasures = _fieldModel.GetAllSubstrates<Treasure>(ItemType.Treasure);
            treasures.ForEach(t => t.Initialize());
        }

        #endregion Public methods

        #region Private methods

        /// <summary>
        /// Number of openings started in CheckTreasures whose completion callback has not yet
        /// arrived.
        /// </summary>
        private int _movingTreasures;

        private IEnumerator CheckTreasures()
        {
            List<ItemCoords> toRemove = new List<ItemCoords>();
            foreach (KeyValuePair<ItemCoords, TreasureMechanicItem> nextItem in _treasures)
            {
                if (TreasureJustOpened(nextItem.Value))
                {
                    // Counted once per opened group, while the callback below is handed to each
                    // Treasure substrate in the generator's cell.
                    _movingTreasures++;
                    toRemove.Add(nextItem.Key);
                    // Only the cell at the generator coordinates is searched for Treasure items to
                    // animate.
                    Cell cell = _fieldModel.Cells[nextItem.Key.I, nextItem.Key.J];
                    foreach (BaseItem item in cell.Substrates.Values)
                        if (item.ItemType == ItemType.Treasure)
                        {
                            Treasure treasue = (Treasure)item;
                            treasue.CheckTask(OnTreasureAnimationCompleted);
                        }
                }
            }

            // Keys are removed after enumeration because changing a Dictionary while iterating it
            // throws; the removal is what lets each treasure open only once.
            foreach (ItemCoords coords in toRemove)
                _treasures.Remove(coords);

            // Polls once per frame; the mechanic stays incomplete until the callbacks bring the
            // counter to zero. When nothing opened, it completes without waiting.
            while (_movingTreasures > 0)
                yield return new WaitForEndOfFrame();

            IsCompleted = true;
        }

        private void OnTreasureAnimationCompleted()
        {
            _movingTreasures--;
        }

        /// <summary>
        /// Returns false at the first Plate with a level above zero in any of the treasure's cells.
        /// Cells with null substrates are skipped, so a group with no cells or no plates counts as
        /// opened. Example: plate levels 0 and 1 give false; once the second drops to 0, the next
        /// check gives true.
        /// </summary>
        private bool TreasureJustOpened(TreasureMechanicItem treasureMechanicItem)
        {
            foreach (Cell cell in treasureMechanicItem.Cells)
            {
                if (cell.Substrates == null)
                    continue;

                foreach (BaseItem item in cell.Substrates.Values)
                    if (item.ItemType == ItemType.Plate)
                    {
                        Plate plate = item as Plate;
                        if (plate == null)
                            continue;

                        if (plate.Level() > 0)
                            return false;
                    }
            }

            return true;
        }

        #endregion Private methods
    }

    #region Helpers

    /// <summary>
    /// Collects the cells that hold pieces of one treasure; Cells starts empty and grows only
    /// through AddCell.
    /// </summary>
    public class TreasureMechanicItem
    {
        #region Properties

        public List<Cell> Cells { get; private set; }

        #endregion Properties

        #region Constructors

        public TreasureMechanicItem()
        {
            Cells = new List<Cell>();
        }

        #endregion Constructors

        #region Public methods

        public void AddCell(Cell cell)
        {
            Cells.Add(cell);
        }

        #endregion Public methods
    }

    #endregion Helpers
}
