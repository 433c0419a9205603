/*
 * Spreads sand blockers. Each run goes through all sand on the field in shuffled order. The first
 * sand that has a qualifying side neighbour creates a new sand blocker there, publishes
 * SandGeneratedEvent and ends the loop, so at most one sand appears per run. A run that follows
 * the destruction of any sand spreads nothing; the damage controller's OnItemDestroyed sets the
 * flag that Execute consumes. The view's lists decide which items, blockers and substrates let a
 * cell receive sand.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Damage;
using Game.Field;
using UnityEngine;
using Game.Mechanics.Events.Sand;
using Game.Task.EventHandlers;

namespace Game.Mechanics
{
    public class SandMechanic : BaseMechanic
    {
        //--------------------------------------------------------------------------------------------------
        private readonly IFieldModel _fieldModel;
        private readonly IItemsPool _itemsPool;
        private readonly IDamageController _damageController;

        private readonly SandMechanicView _view;
        
        /// <summary>
        /// Set when a sand item is destroyed and cleared by the next Execute, which then skips
        /// spreading once.
        /// </summary>
        private bool _wasDestroyed = false;

        //--------------------------------------------------------------------------------------------------
        public SandMechanic(IFieldModel fieldModel,
                            IItemsPool itemsPool,
                            IDamageController damageController,
                            SandMechanicView view)
        {
            _fieldModel                 = fieldModel;
            _itemsPool                  = itemsPool;
            _damageController           = damageController;

            _view = view;
        }

        //--------------------------------------------------------------------------------------------------
        public override MechanicType MechanicType { get { return MechanicType.Sand; } }



        //--------------------------------------------------------------------------------------------------
        public override IEnumerator Execute(System.Action onFieldChanged)
        {
            // After any sand has been destroyed, this run only consumes the flag and spreads
            // nothing.
            if (_wasDestroyed)
            {
                _wasDestroyed = false;
                IsCompleted = true;
                yield break;
            }
            
            List<Sand> sands = GetSands();
            // The loop stops at the first sand that spreads, so the shuffle picks at random which
            // sand spreads among those that have targets.
            sands.ShuffleViaGameRandom();

            foreach (Sand sand in sands)
            {
                List<ItemCoords> targets = GetAvailableTargets(sand);

                // A sand with no qualifying neighbour is passed over, and the next one in the
                // shuffled order is tried.
                if (targets.Count == 0)
                {
                    continue;
                }
                
                ItemCoords target = targets[GameRandom.Range(0, targets.Count)];

                SandData sandData = new SandData();
                // The new sand comes from the pool at the target coordinates and is added as a
                // blocker over the cell's existing item, not in its place.
                Sand newSand = _itemsPool.GetItem(ItemType.Sand, sandData, target, ItemInitializationType.AtRuntime) as Sand;

                _fieldModel.AddAsBlocker(newSand, target);

                EventPublisher.Publish(new SandGeneratedEvent());

                yield return new WaitForSeconds(0.2f);
                // Breaking after the first spread keeps it to one new sand per run.
                break;

            }

            IsCompleted = true;
        }
        
        public override void Initialize()
        {
            base.Initialize();

            // Subscribed here and removed in Dispose with the same handler, so each Initialize
            // needs a matching Dispose.
            _damageController.OnItemDestroyed += OnItemDestroyed;
            
            //Init events in subscriptions
            EventSubscriptions.Add<SandGeneratedEventHandler>();
        }

        public override void Dispose()
        {
            base.Dispose();

            _damageController.OnItemDestroyed -= OnItemDestroyed;
            
            //Clear unused event
            EventSubscriptions.Remove<SandGeneratedEventHandler>();
        }

        private void OnItemDestroyed(BaseItem item)
        {
            if (item.ItemType != ItemType.Sand)
            {
                return;
            }

            _wasDestroyed = true;
        }
        
        //--------------------------------------------------------------------------------------------------
        private List<Sand> GetSands()
        {
            List<Sand> sands = new List<Sand>();

            Cell[,] cells = _fieldModel.Cells;
            int horCellsCount = cells.GetLength(0);
            int verCellsCount = cells.GetLength(1);

            for (int i = 0; i < horCellsCount; i++)
            {
                for (int j = 0; j < verCellsCount; j++)
                {
                    Cell cell = cells[i, j];

                    // Sand is stored in a cell's Blockers under the Sand key, not as the cell's
                    // Item.
                    if (cell.Blockers.ContainsKey(ItemType.Sand))
                    {
                        sands.Add(cell.Blockers[ItemType.Sand] as Sand);
                    }
                }
            }

            return sands;
        }

        //--------------------------------------------------------------------------------------------------
        private List<ItemCoords> GetAvailableTargets(Sand sand)
        {
            List<ItemCoords> availableCoords = new List<ItemCoords>();

            ItemCoords coords = sand.Coords;

            // Checks the 3x3 square around the sand and skips indices outside the field. Once
            // diagonals are dropped, only the four side neighbours and the sand's own cell remain.
            for (int i = coords.I - 1; i <= coords.I + 1; i++)
            {
                if (_fieldModel.IsCorrectCoord(i) == false)
                {
                    continue;
                }

                for (int j = coords.J - 1; j <= coords.J + 1; j++)
                {
                    if (_fieldModel.IsCorrectCoord(j) == false)
                    {
                        continue;
                    }

                    // Отбрасываем все под диагонали
                    if (i != coords.I && j != coords.J)
                    {
                        continue;
                    }

                    Cell cell = _fieldModel.Cells[i, j];

                    // A cell qualifies only if its item is in AvailableMainItems, each of its
                    // blockers is in AvailableLockItems and none of its substrates is in
                    // DisabledSubstrateItems. The sand's own cell and any neighbour that already
                    // has sand fail the blocker test, because Sand is not an allowed lock item.
                    if (cell.Item == null
                        || _view.AvailableMainItems.Contains(cell.Item.ItemType) == false
                        || cell.Blockers.Values.ToList().FirstOrDefault(c => _view.AvailableLockItems.Contains(c.ItemType) == false) != null
                        || cell.Substrates.Values.Any(c => _view.DisabledSubstrateItems.Contains(c.ItemType)))
                    {
                        continue;
                    }

                    // The item's Coords are stored; the new sand is created at these coordinates.
                    availableCoords.Add(cell.Item.Coords);
                }
            }

            return availableCoords;
        }
    }
}
