/*
 * Moves damaged parrots toward row 0 and collects parrots that are on top. On each run a damaged
 * parrot moves by at most one swap with the nearest movable item in its column. GetTargetCoords
 * performs the swap in the field model and queues the displaced item's move. Execute starts each
 * parrot's Jump and waits on a counter that OnParrotJumped lowers. After that it collects flagged
 * parrots, and if anything happened it clears the combination controller's ignored items and
 * raises onFieldChanged. The same clearing runs whenever ItemLevelDecreasedSignal fires:
 * Initialize subscribes to it and Dispose unsubscribes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game.Combinations;
using Game.Damage.Signals;
using Game.Field;
using Game.Moving;
using UnityEngine;
using Zenject.Commands;

namespace Game.Mechanics
{
    public class ParrotMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly IMovingController _movingController;
        private readonly ICombinationsController _combinationsController;
        private readonly ItemLevelDecreasedSignal        _itemLevelDecreasedSignal;

        /// <summary>
        /// Parrot jumps started but not yet reported finished; Execute waits until it is back to
        /// zero.
        /// </summary>
        private int _jumpingParrotsCount;

        //--------------------------------------------------------------------------------------------------
        private List<ItemType> _throughItems = new List<ItemType>()
        {
            ItemType.Sphere, // SwapPair ограничения. Иначе при нескольких нанесенных тяжелых ударов птичка уезжает по миру 
            ItemType.Skull
        };

        //--------------------------------------------------------------------------------------------------
        public ParrotMechanic(IFieldModel fieldModel,
                              IMovingController movingController,
                              ICombinationsController combinationsController,
                              ItemLevelDecreasedSignal itemLevelDecreasedSignal)
        {
            _fieldModel                = fieldModel;
            _movingController          = movingController;
            _combinationsController    = combinationsController;
            _itemLevelDecreasedSignal  = itemLevelDecreasedSignal;
        }

        //--------------------------------------------------------------------------------------------------
        public override MechanicType MechanicType => MechanicType.Parrot;

        //--------------------------------------------------------------------------------------------------
        public override IEnumerator Execute(Action onFieldChanged)
        {
            IsCompleted = true;
            _jumpingParrotsCount = 0;
            var isMechanicPerforming = false;
            
            var parrots = GetParrots();
            
            foreach (var parrot in parrots)
            {
                // Only damaged parrots move, and each run spends one damage point on one jump.
                // Example: a count of 2 gives one jump now and leaves 1 for the next run.
                if (parrot.ReceivedDamageCount == 0)
                {
                    continue;
                }

                // Captured before the call, because GetTargetCoords rewrites parrot.Coords when it
                // swaps.
                var previousCoords = parrot.Coords;
                var targetCoords = GetTargetCoords(parrot);

                if (targetCoords.J == previousCoords.J) // если на месте, фиксим заряд
                {
                    // A parrot that cannot move loses all its remaining points, so it does not try
                    // again on later runs.
                    parrot.ReceivedDamageCount = 0;
                    continue;
                }

                isMechanicPerforming = true;
                
                // The counter goes up before Jump so that its callback is always matched.
                _jumpingParrotsCount++;
                parrot.ReceivedDamageCount--;
                // GetTargetCoords has already updated the model; Jump receives the new coordinates
                // and the completion callback.
                parrot.Jump(targetCoords, OnParrotJumped);
            }

            // Starts the item moves that GetTargetCoords queued.
            _movingController.StartMove(null, MovingType.Move);

            while (_jumpingParrotsCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }
            
            // Collection waits until all jumps have finished. IsCollectable is set in
            // GetTargetCoords, which on this run only damaged parrots reach.
            foreach (var parrot in parrots)
            {
                if (!parrot.IsCollectable)
                {
                    continue;
                }

                isMechanicPerforming = true;
                parrot.Collect();
            }

            // The ignored items are cleared and the field reported as changed only when some
            // parrot jumped or was collected.
            if (isMechanicPerforming)
            {
                _combinationsController.ClearIgnoredItems();
                onFieldChanged?.Invoke();
                yield return new WaitForSeconds(0.3f);
            }
        }

        //--------------------------------------------------------------------------------------------------
        public override void Initialize()
        {
            _itemLevelDecreasedSignal.Event += OnItemLevelDecreased;
        }

        //--------------------------------------------------------------------------------------------------
        public override void Dispose()
        {
            _itemLevelDecreasedSignal.Event -= OnItemLevelDecreased;
        }

        //--------------------------------------------------------------------------------------------------
        private void OnItemLevelDecreased()
        {
            // Any item losing a level clears the combination controller's ignored items, the same
            // reset that Execute does after parrots act.
            _combinationsController.ClearIgnoredItems();
        }


        //--------------------------------------------------------------------------------------------------
        private List<Parrot> GetParrots()
        {
            List<Parrot> parrots = new List<Parrot>();

            Cell[,] cells = _fieldModel.Cells;
            int horCellsCount = cells.GetLength(0);
            int verCellsCount = cells.GetLength(1);

            for (int i = 0; i < horCellsCount; i++)
            {
                for (int j = 0; j < verCellsCount; j++)
                {
                    Cell cell = cells[i, j];

                    // Parrots covered by a blocker are left out, so they neither move nor get
                    // collected on this run.
                    if (cell.Item == null || cell.Item.ItemType != ItemType.Parrot || cell.IsUnderBlockers())
                    {
                        continue;
                    }

                    parrots.Add(cell.Item as Parrot);
                }
            }

            return parrots;
        }

        //--------------------------------------------------------------------------------------------------
        private void OnParrotJumped()
        {
            _jumpingParrotsCount--;
        }

        //--------------------------------------------------------------------------------------------------
        private ItemCoords GetTargetCoords(Parrot parrot)
        {
            // Holds the coordinates to return; it stays at the parrot's current position unless a
            // swap happens.
            ItemCoords parrotCoords = parrot.Coords;

            // A parrot already on top is flagged for collection and does not move; Execute then
            // sees the same J and zeroes its damage count.
            if (_fieldModel.IsOnTop(parrot))
            {
                parrot.IsCollectable = true;
                return parrot.Coords;
            }

            // Walks the parrot's column toward row 0. Holes and cells holding a through item are
            // passed over whatever their blockers are.
            for (int row = parrot.Coords.J - 1; row >= 0; row--)
            {
                Cell cell = _fieldModel.GetCell(parrot.Coords.I, row);

                if (cell.IsAnyHole() || (cell.Item != null && _throughItems.Contains(cell.Item.ItemType)))
                {
                    continue;
                }

                // The search stops without a swap at an empty cell, a covered cell or a
                // non-movable item, and the parrot's own coordinates are returned.
                if (cell.Item == null || cell.IsUnderBlockers() || cell.Item.HasProperty(ItemProperty.Movable) == false)
                {
                    break;
                }

                if (_fieldModel.IsOnTop(parrot))
                {
                    parrot.IsCollectable = true;
                    break;
                }

                // Swaps the parrot with the item in the model and queues the item to slide into
                // the parrot's former cell. Example: a parrot at (1,4), a hole at (1,3) and an
                // item at (1,2) leave the item at (1,4) and the parrot at (1,2), and (1,2) is
                // returned.
                BaseItem item = cell.Item;
                ItemCoords itemCoords = item.Coords;

                _fieldModel.GetCell(item.Coords).Item  = parrot;
                _fieldModel.GetCell(parrot.Coords).Item   = item;
                item.Coords = parrot.Coords;
                parrot.Coords = itemCoords;

                MoveInfo moveInfo = new MoveInfo(item, parrotCoords);

                _movingController.AddItemToQueue(moveInfo);

                parrotCoords = itemCoords;

                // Only one swap happens per call, so a parrot advances past at most one item per
                // run.
                break;
            }

            return parrotCoords;
        }
    }
}
