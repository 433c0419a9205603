/*
 * Grows each dragon on the field by one segment per turn as its head moves to a random orthogonal
 * neighbour. InitializeDragons builds a DragonController for every head blocker. Execute skips
 * dragons flagged as damaged in this move (clearing the flag) or no longer alive, moves the head,
 * and spawns a new segment from the item pool on the cell the head left, linking the two through
 * their models. The field-changed signal resets every dragon's damage toggle. Initialize and
 * Dispose add and remove that handler together with a field-initialized event handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Game_Legacy.GameField;
using Game_Legacy.GameField.Signals;
using Game_Legacy.Mechanics.EventHandlers.Dragon;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Match3.Models.Seasons.Levels.Rows.Cells.Items.Dragons;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using UnityEngine;
using Zenject;

namespace Game_Legacy.Mechanics
{
    public class DragonMechanic : BaseMechanic, IDragonMechanic
    {
        #region Values

        /// <summary>
        /// Main item ids a dragon head may move onto; any other item blocks the move.
        /// </summary>
        private static List<ItemId> _availableMainItemsForMove = new List<ItemId>
        {
            ItemId.Tile,
            ItemId.Owl,
            ItemId.DownItem,
            ItemId.Rune,
            ItemId.Spirit,
            ItemId.Medallion,
        };

        /// <summary>
        /// A target cell carrying any of these substrates is refused regardless of its item.
        /// </summary>
        private static List<ItemId> _disabledSubstratesForMove = new List<ItemId>
        {
            ItemId.SpinnerCell,
        };
        #endregion

        private readonly IField _field;
        private readonly IItemsPool _itemsPool;
        private readonly IInstantiator _instantiator;

        /// <summary>
        /// Filled by InitializeDragons, which clears it first, so repeated calls do not duplicate
        /// controllers.
        /// </summary>
        private List<DragonController> _dragons = new List<DragonController>();

        private FieldChangedSignal _fieldChangedSignal;

        public DragonMechanic(IField field,
            IItemsPool itemsPool,
            IInstantiator instantiator,
            FieldChangedSignal fieldChangedSignal)
        {
            _field = field;
            _itemsPool = itemsPool;
            _instantiator = instantiator;
            _fieldChangedSignal = fieldChangedSignal;
        }

        #region IMechanic implementation

        public override MechanicType MechanicType
        {
            get { return MechanicType.Dragon; }
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            bool isDragonMoving = false;

            foreach (var dragon in _dragons)
            {
                // A dragon damaged since the flag was last reset stays still this turn. Clearing
                // the flag here lets it move next turn unless it is damaged again.
                if (dragon.DamagedInThisMove)
                {
                    dragon.DamagedInThisMove = false;
                    continue;
                }

                if (!dragon.IsAlive())
                {
                    continue;
                }

                var dragonHead = dragon.GetHead();

                // The head's coordinates before moving; the new segment is placed here.
                var dragonCoords = dragonHead.Coords;
                var targetCoordsList = GetTargetCoords(dragonHead);

                if (targetCoordsList.Count == 0)
                {
                    continue;
                }

                var targetCoords = targetCoordsList[Match3.Random.Match3Random.Range(0, targetCoordsList.Count)];

                // The field model is updated first, then the head's own coordinates and its move
                // animation.
                _field.MoveBlocker(dragonHead, targetCoords);

                dragonHead.Coords = targetCoords;
                dragonHead.Move(targetCoords);

                var nextDragonModel = new DragonModel
                {
                    Prev = new DragonModel.Link(dragonHead.Coords)
                };

                // The new segment's model points back to the head's new cell through Prev, and the
                // segment is created at runtime on the cell the head vacated.
                var nextDragon = _itemsPool.GetItem(ItemId.Dragon,
                    new ItemModel(ItemId.Dragon, new ItemModel.Param("Data", nextDragonModel.ToJson().serialized)),
                    dragonCoords,
                    ItemInitializationType.AtRuntime) as Dragon;

                _field.AddAsBlocker(nextDragon, nextDragon.Coords);

                nextDragon.DragonController = dragonHead.DragonController;

                // The head now links forward to the new segment and turns to face away from it, so
                // the chain runs head, new segment, then the older parts.
                dragonHead.DragonModel.Next = new DragonModel.Link(nextDragon.Coords);

                dragonHead.TurnAway(dragonHead.DragonModel.Next.Coords);

                dragon.InsertPartAfterHead(nextDragon);
                
                isDragonMoving = true;
            }

            if (isDragonMoving)
            {
                yield return new WaitForSeconds(0.6f);
            }

            IsCompleted = true;
        }

        #endregion

        /// <summary>
        /// Subscriptions added here must be matched by Dispose, which removes the same handler and
        /// event handler.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();

            _fieldChangedSignal += OnFieldChanged;
            EventSubscriptions.Add<FieldInitializedEventHandler>();
        }

        public override void Dispose()
        {
            base.Dispose();

            _fieldChangedSignal -= OnFieldChanged;
            EventSubscriptions.Remove<FieldInitializedEventHandler>();
        }

        public void InitializeDragons()
        {
            _dragons.Clear();
            
            var dragons = _field.GetAllBlockers<Dragon>(ItemId.Dragon);

            var dragonHeads = dragons.FindAll(c => c.IsHead);
            foreach (var dragonHead in dragonHeads)
            {
                var dragon = _instantiator.Instantiate<DragonController>();

                dragon.InitializeParts(dragonHead);

                _dragons.Add(dragon);
            }
        }
        
        public void ResetDamageToggle()
        {
            _dragons.ForEach(dragon =>
            {
                dragon.ResetDamageToggle();
            });
        }

        public void DestroyDragons()
        {
            foreach (var dragonController in _dragons)
            {
                dragonController.DestroyDragon();
            }
        }

        private void OnFieldChanged()
        {
            ResetDamageToggle();
        }

        private List<Coords> GetTargetCoords(Dragon head)
        {
            var availableCoords = new List<Coords>();

            var column = head.Coords.Column;
            var row = head.Coords.Row;

            var fromCell = _field.GetCell(column, row);

            // Only the four orthogonal neighbours are candidates; each is paired with the edge on
            // the head's cell that faces it.
            CheckCellForMove(column, row - 1, fromCell, new EdgeType[] { EdgeType.Top }, availableCoords);
            CheckCellForMove(column - 1, row, fromCell, new EdgeType[] { EdgeType.Left }, availableCoords);
            CheckCellForMove(column + 1, row, fromCell, new EdgeType[] { EdgeType.Right }, availableCoords);
            CheckCellForMove(column, row + 1, fromCell, new EdgeType[] { EdgeType.Bottom }, availableCoords);

            return availableCoords;
        }

        private void CheckCellForMove(int column,
            int row,
            GameField.Cell fromCell,
            EdgeType[] edgesToCheck,
            List<Coords> availableCoords)
        {
            if (!_field.IsCorrectCoords(column, row))
            {
                return;
            }

            var cell = _field.GetCell(column, row);

            // The target must exist, hold an allowed item, not be a hole or under a hiding
            // blocker, and carry no disabled substrate.
            if (cell.Item == null ||
                cell.IsUnderHidingBlocker() ||
                cell.IsAnyHole() ||
                !_availableMainItemsForMove.Contains(cell.Item.ItemId) ||
                cell.Substrates.Any(substrate => _disabledSubstratesForMove.Contains(substrate.Key)))
            {
                return;
            }

            foreach (var edgeType in edgesToCheck)
            {
                // The move is refused when the head's own cell has the edge on the side facing the
                // target, e.g. Top for the cell above; the target cell's edges are not checked.
                if (edgesToCheck.All(fromCell.ContainsEdge))
                {
                    return;
                }
            }

            availableCoords.Add(cell.Coords);
        }
    }
}
