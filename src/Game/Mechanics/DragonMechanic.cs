/*
 * Advances each dragon one cell per turn and grows it by one segment. The dragons list is rebuilt
 * from head blockers when the field is initialized, through the registered handler, and every
 * dragon's damage toggle is reset on each field change signal. Execute moves each living,
 * undamaged head into a random adjacent cell, spawns a new segment at the head's old cell, links
 * the two, and inserts the segment directly behind the head.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game.Field;
using Game.Field.Signals;
using UnityEngine;
using Zenject;

namespace Game.Mechanics
{
    public class DragonMechanic : BaseMechanic, IDragonMechanic
    {
        #region Fields

        /// <summary>
        /// Item types a dragon head may move onto. The list is static and shared by every instance.
        /// </summary>
        private static List<ItemType> _availableMainItemsForMove = new List<ItemType>
        {
            ItemType.Tile,
            ItemType.Owl,
            ItemType.DownItem,
            ItemType.Rune,
            ItemType.Spirit,
            ItemType.Medallion
        };
        
        /// <summary>
        /// Cells with any of these substrates are never entered by a head.
        /// </summary>
        private static List<ItemType> _disabledSubstratesForMove = new List<ItemType>
        {
            ItemType.SpinnerCell
        };

        private readonly IFieldModel _fieldModel;
        private readonly IItemsPool _itemsPool;
        private readonly IInstantiator _instantiator;
        private readonly FieldChangedSignal _fieldChangedSignal;
        /// <summary>
        /// Filled only by InitializeDragons, so it stays empty until the field has been
        /// initialized.
        /// </summary>
        private List<DragonController> _dragons = new List<DragonController>();

        #endregion

        #region Ctor

        public DragonMechanic(
            IFieldModel fieldModel,
            IItemsPool itemsPool,
            IInstantiator instantiator,
            FieldChangedSignal fieldChangedSignal)
        {
            _fieldModel = fieldModel;
            _itemsPool = itemsPool;
            _instantiator = instantiator;
            _fieldChangedSignal = fieldChangedSignal;
        }

        #endregion

        #region Public Properties Overrides

        public override MechanicType MechanicType
        {
            get { return MechanicType.Dragon; }
        }

        #endregion

        #region Public Methods Overrides

        public override IEnumerator Execute(Action onFieldChanged)
        {
            bool dragonHasMove = true;
            bool isDragonMoving = false;
            foreach (DragonController dragon in _dragons)
            {
                // A dragon damaged during this move skips one turn. Clearing the flag lets it move
                // on the next run.
                if (dragon.DamagedInThisMove)
                {
                    dragon.DamagedInThisMove = false;
                    continue;
                }

                if (!dragon.IsAlive())
                {
                    continue;
                }

                Dragon head = dragon.GetHead();

                // The old head position becomes the new segment's cell, which is why the body
                // appears to follow the head.
                ItemCoords oldCoords = head.Coords;
                List<ItemCoords> availableCoords = GetTargetCoords(head);
                if (availableCoords.Count == 0)
                {
                    continue;
                }

                ItemCoords itemCoords = availableCoords[GameRandom.Range(0, availableCoords.Count)];
                // The head leaves oldCoords in the model before the new segment is added as a
                // blocker there.
                _fieldModel.MoveBlocker(head, itemCoords);
                head.Coords = itemCoords;
                head.Move(itemCoords);
                // The new segment's Prev link points at the head's new cell, and its controller is
                // copied from the head.
                Dragon newDragon = _itemsPool.GetItem(
                    ItemType.Dragon,
                    new DragonData(null, new DragonLinkData(DragonLinkType.Prev, head.Coords)),
                    oldCoords,
                    ItemInitializationType.AtRuntime) as Dragon;

                _fieldModel.AddAsBlocker(newDragon, newDragon.Coords);
                newDragon.DragonController = head.DragonController;


                // The head's Next link is set to the new segment, then the head is turned to face
                // away from it.
                head.Data.Next = new DragonLinkData(DragonLinkType.Next, newDragon.Coords);
                head.TurnAway(head.Data.Next.Coords);

                dragon.InsertPartAfterHead(newDragon);
                
                // dragonHasMove is never set false, so this flags movement as soon as any dragon
                // advances. The pause below then runs once for all dragons.
                isDragonMoving |= dragonHasMove;

            }

            if (isDragonMoving)
            {
                yield return new WaitForSeconds(0.6f);
            }

            IsCompleted = true;
        }

        /// <summary>
        /// Initialize and Dispose must be paired, because the signal handler and event subscription
        /// added here are removed only in Dispose.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            
            _fieldChangedSignal.Event += OnFieldChanged;
            EventSubscriptions.Add<Mechanics.EventHandlers.Dragon.FieldInitializedEventHandler>();
        }

        public override void Dispose()
        {
            base.Dispose();
            
            _fieldChangedSignal.Event -= OnFieldChanged;
            EventSubscriptions.Remove<Mechanics.EventHandlers.Dragon.FieldInitializedEventHandler>();
        }

        #endregion

        public void InitializeDragons()
        {
            // Clearing first means repeated field initializations replace the controllers instead
            // of duplicating them.
            _dragons.Clear();
            
            List<Dragon> dragonParts = _fieldModel.GetAllBlockers<Dragon>(ItemType.Dragon);
            List<Dragon> heads = dragonParts.FindAll(c => c.IsHead);
            foreach (Dragon head in heads)
            {
                DragonController dragon = _instantiator.Instantiate<DragonController>();
                dragon.InitializeParts(head);
                _dragons.Add(dragon);
            }
        }

        public void ResetDamageToggle()
        {
            _dragons.ForEach(c => c.ResetDamageToggle());
        }

        public void DestroyDragons()
        {
            foreach (DragonController dragon in _dragons)
            {
                dragon.DestroyDragon();
            }
        }
        #region Private Methods

        private void OnFieldChanged()
        {
            ResetDamageToggle();
        }
        
        private List<ItemCoords> GetTargetCoords(Dragon head)
        {
            List<ItemCoords> coords = new List<ItemCoords>();
            // Scans the 3x3 block around the head, keeping cells that lie inside the field and
            // pass IsNearby.
            for (int i = head.Coords.I - 1; i <= head.Coords.I + 1; i++)
            {
                if (!_fieldModel.IsCorrectCoord(i))
                {
                    continue;
                }
                for (int j = head.Coords.J - 1; j <= head.Coords.J + 1; j++)
                {
                    if (!_fieldModel.IsCorrectCoord(j) || !head.Coords.IsNearby(i, j))
                    {
                        continue;
                    }

                    Cell cell = _fieldModel.GetCell(i, j);
                    // A target needs an allowed item, no hiding blocker and no hole. Cells under
                    // non-hiding blockers still qualify.
                    if (cell.Item == null || cell.IsUnderHidingBlocker() || cell.IsAnyHole() ||
                        !_availableMainItemsForMove.Contains(cell.Item.ItemType))
                    {
                        continue;
                    }

                    if (cell.Substrates.Any(substrate => _disabledSubstratesForMove.Contains(substrate.Key)))
                    {
                        continue;
                    }
                    
                    coords.Add(_fieldModel.GetCell(i, j).Item.Coords);
                }
            }

            return coords;
        }
        #endregion

    }
}
