/*
 * Tracks treasures hidden under plates and reveals each one once the plates over it are cleared.
 * Initialize maps each treasure generator's coordinates to the cells whose treasure substrate
 * points at that generator. It also registers a handler, so InitializeTreasures runs when the
 * field is initialized. Each Execute checks every tracked treasure, starts the reveal for those
 * with no plate level left, stops tracking them, and waits until the animation callbacks bring the
 * counter back to zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using Game.Game.EventHandlers;
using Game.Game.Events;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Game.Mechanics
{
    public class TreasureMechanic : BaseMechanic, ITreasureMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly ItemsPriority _itemsPriority;

        /// <summary>
        /// Keyed by treasure generator coordinates. An entry is removed once its treasure opens, so
        /// each treasure is revealed only once.
        /// </summary>
        private Dictionary<ItemCoords, TreasureMechanicItem> _treasures;
        /// <summary>
        /// Reveal animations started but not yet completed. OnTreasureAnimationCompleted lowers it.
        /// </summary>
        private int _movingTreasures;
        
        public TreasureMechanic(IFieldModel fieldModel, ItemsPriority itemsPriority)
        {
            _fieldModel = fieldModel;
            _itemsPriority = itemsPriority;
        }
        
        public override MechanicType MechanicType => MechanicType.Treasure;

        public override void Initialize()
        {
            base.Initialize();
            
            EventSubscriptions.Add<EventHandlers.InitializeTreasures>();
            
            var treasures =
                _fieldModel
                    .GetAllGenerators<TreasureGenerator>(GeneratorType.Treasure)
                    .ToDictionary(i => i.Coords, i => new TreasureMechanicItem());

            var cells = _fieldModel.Cells;

            var gridWidth = cells.GetLength(0);
            var gridHeight = cells.GetLength(1);
            
            for (var i = 0; i < gridWidth; i++)
            {
                for (var j = 0; j < gridHeight; j++)
                {
                    var cell = cells[i, j];
                    foreach (var substrate in cell.Substrates.Values)
                    {
                        if (substrate.ItemType != ItemType.Treasure)
                        {
                            continue;
                        }
                        
                        var treasure = (Treasure) substrate;
                        // Each treasure substrate's TreasureCoords must match a generator found
                        // above. Otherwise the dictionary indexer throws KeyNotFoundException.
                        treasures[treasure.TreasureData.TreasureCoords].AddCell(cell);
                    }
                }
            }

            // The field is assigned only after the map is fully built.
            _treasures = treasures;
        }

        public override void Dispose()
        {
            base.Dispose();
            
            EventSubscriptions.Remove<EventHandlers.InitializeTreasures>();
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            yield return CheckTreasures().Execute();
        }

        /// <summary>
        /// Called from the FieldInitializedEvent handler. It initializes every treasure substrate
        /// on the field, separately from the tracking map.
        /// </summary>
        public void InitializeTreasures()
        {
            var treasures = _fieldModel.GetAllSubstrates<Treasure>(ItemType.Treasure);
            treasures.ForEach(t => t.Initialize());
        }

        private IEnumerator CheckTreasures()
        {
            var toRemove = new List<ItemCoords>();
            foreach (var cell in _treasures)
            {
                if (TreasureJustOpened(cell.Value))
                {
                    _movingTreasures++;
                    toRemove.Add(cell.Key);
                    // Only the treasure substrates on the generator's own cell are asked to run
                    // CheckTask, not those on the treasure's other cells.
                    var items = _fieldModel.Cells[cell.Key.I, cell.Key.J].Substrates.Values;
                    foreach (var substrate in items)
                    {
                        if (substrate.ItemType != ItemType.Treasure)
                        {
                            continue;
                        }

                        var treasure = (Treasure) substrate;
                        treasure.CheckTask(OnTreasureAnimationCompleted);
                    }
                }
            }

            // Removal waits until enumeration ends, because changing a Dictionary while
            // enumerating it throws.
            foreach (var z in toRemove)
            {
                _treasures.Remove(z);
            }
            
            // Polls every frame until the reveal animation callbacks have run.
            while (_movingTreasures > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            IsCompleted = true;
        }

        private void OnTreasureAnimationCompleted()
        {
            _movingTreasures--;
        }

        /// <summary>
        /// Returns false as soon as any cell of the treasure still holds a plate with a level above
        /// zero. Cells with no substrate collection are skipped. Plates at levels 0 and 1 keep a
        /// treasure closed; plates at 0 and 0 open it. A treasure with no cells also counts as
        /// opened.
        /// </summary>
        private bool TreasureJustOpened(TreasureMechanicItem treasureMechanicItem)
        {
            foreach (var cell in treasureMechanicItem.Cells)
            {
                if (cell.Substrates == null)
                {
                    continue;
                }
                
                foreach (var plate in cell.Substrates.Values)
                {
                    if (plate.ItemType != ItemType.Plate)
                    {
                        continue;   
                    }

                    // The as cast skips a substrate typed as a plate that is not a Plate instance.
                    var plateComponent = plate as Plate;
                    
                    if (plateComponent == null)
                    {
                        continue;   
                    }
                    
                    if (plateComponent.Level() > 0)
                    {
                        return false;
                    }    
                }
            }
            
            return true;
        }
    }

    /// <summary>
    /// Holds the cells that make up one treasure. TreasureMechanic.Initialize fills it.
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
