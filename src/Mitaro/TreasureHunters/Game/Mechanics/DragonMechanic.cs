/*
 * Drives dragons that grow as they move. InitializeDragons rebuilds the dragon controllers from
 * the head blockers on the field. Each turn, Execute moves every live, undamaged head onto a
 * random nearby allowed item and fills the head's former cell with a new body part from the item
 * pool, linked both ways to the head. Initialize and Dispose add and remove two dragon event
 * handlers for field initialization and field changes. A dragon damaged during the move skips one
 * turn, because its flag is cleared as it is skipped.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Zenject;
    using Mitaro.TreasureHunters.Game.Field;

    public class DragonMechanic : BaseMechanic, IDragonMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly IItemsPool _itemsPool;
        private readonly IInstantiator _instantiator;

        /// <summary>
        /// Item types a head may move onto; the list is static, so all instances share it.
        /// </summary>
        private static List<ItemType> _availableMainItemsForMove = new List<ItemType>() {ItemType.Tile, ItemType.Owl, ItemType.DownItem, ItemType.Rune, ItemType.Spirit, ItemType.Medallion };

        /// <summary>
        /// Filled only by InitializeDragons, which clears it first.
        /// </summary>
        private List<DragonController> _dragons = new List<DragonController>();

        public DragonMechanic(IFieldModel fieldModel, IItemsPool itemsPool, IInstantiator instantiator)
        {
            _fieldModel = fieldModel;
            _itemsPool = itemsPool;
            _instantiator = instantiator;
        }

        public override MechanicType MechanicType => MechanicType.Dragon;

        public override IEnumerator Execute()
        {
            bool isMoved = true;
            bool isDragonMoving = false;
            foreach (DragonController dragon in _dragons)
            {
                // Clearing the flag here means the dragon sits out this turn only and moves again
                // next turn.
                if (dragon.DamagedInThisMove)
                {
                    dragon.DamagedInThisMove = false;
                    continue;
                }

                if (!dragon.IsAlive())
                    continue;

                Dragon head = dragon.GetHead();
                ItemCoords prevCoords = head.Coords;
                List<ItemCoords> availableCoords = GetTargetCoords(head);
                if (availableCoords.Count == 0)
                    continue;

                ItemCoords targetCoords = availableCoords[GameRandom.Range(0, availableCoords.Count)];
                // The model move comes before the Coords assignment and before the Move animation
                // to the same target.
                _fieldModel.MoveBlocker(head, targetCoords);
                head.Coords = targetCoords;
                head.Move(targetCoords);

                // The new part takes the head's old cell and points back to the head's new cell,
                // so the body grows by one part on each move.
                Dragon tail = _itemsPool.GetItem(ItemType.Dragon,
                        new DragonData(null, new DragonLinkData(DragonLinkType.Prev, head.Coords)), prevCoords) as
                    Dragon;
                _fieldModel.AddAsBlocker(tail, tail.Coords);
                tail.DragonController = head.DragonController;

                // The head's forward link now points to the new part, which is inserted as the
                // first body part after the head.
                head.Data.Next = new DragonLinkData(DragonLinkType.Next, tail.Coords);
                head.TurnAway(head.Data.Next.Coords);
                dragon.InsertPartAfterHead(tail);

                // isMoved is always true, so this becomes true as soon as any head moves.
                isDragonMoving |= isMoved;
            }

            if (isDragonMoving)
                yield return new WaitForSeconds(0.6f);

            IsCompleted = true;
        }

        /// <summary>
        /// The event subscriptions are added after base initialization and removed after base
        /// disposal.
        /// </summary>
        public override void Initialize()
        {
            base.Initialize();
            EventSubscriptions.Add<EventHandlers.Dragon.FieldInitializedEventHandler>();
            EventSubscriptions.Add<EventHandlers.Dragon.FieldHasBeenChangedHandler>();
        }

        public override void Dispose()
        {
            base.Dispose();
            EventSubscriptions.Remove<EventHandlers.Dragon.FieldInitializedEventHandler>();
            EventSubscriptions.Remove<EventHandlers.Dragon.FieldHasBeenChangedHandler>();
        }

        /// <summary>
        /// Builds one controller per head through the Zenject instantiator, so each controller gets
        /// its dependencies injected; each is then given its head to set up its parts.
        /// </summary>
        public void InitializeDragons()
        {
            _dragons.Clear();
            List<Dragon> dragons = _fieldModel.GetAllBlockers<Dragon>(ItemType.Dragon);
            List<Dragon> heads = dragons.FindAll(c => c.IsHead);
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

        private List<ItemCoords> GetTargetCoords(Dragon head)
        {
            List<ItemCoords> itemsCoords = new List<ItemCoords>();
            for (int i = head.Coords.I - 1; i <= head.Coords.I + 1; i++)
            {
                if (!_fieldModel.IsCorrectCoord(i))
                    continue;

                for (int j = head.Coords.J - 1; j <= head.Coords.J + 1; j++)
                {
                    if (!_fieldModel.IsCorrectCoord(j))
                        continue;

                    // Besides the bounds checks, a cell must pass the head's IsNearby test.
                    if (!head.Coords.IsNearby(i, j))
                        continue;

                    Cell cell = _fieldModel.GetCell(i, j);
                    // This excludes only hiding blockers, while the cat scans use IsUnderBlockers;
                    // holes and item types outside the list are also excluded.
                    if (cell.Item == null || cell.IsUnderHidingBlocker() || cell.IsAnyHole() ||
                        !_availableMainItemsForMove.Contains(cell.Item.ItemType))
                        continue;

                    itemsCoords.Add(_fieldModel.GetCell(i, j).Item.Coords);
                }
            }

            return itemsCoords;
        }
    }
}
