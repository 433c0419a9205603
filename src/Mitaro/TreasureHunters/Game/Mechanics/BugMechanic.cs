/*
 * Moves damaged bugs along their column toward lower J, one cell per point of received damage, by
 * swapping them with the movable items in their way. GetTargetCoords changes the field model at
 * once and queues each displaced item with the moving controller. Execute then launches the bug
 * flights and starts the queued moves. It waits until every flight callback has decreased
 * _flyingBugsCount. Finally, bugs marked collectable are collected and the rest have their damage
 * cleared.
 */
namespace Mitaro.TreasureHunters.Game.Mechanics
{
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;
    using Mitaro.TreasureHunters.Game.Field;
    using Mitaro.TreasureHunters.Game.Moving;

    public class BugMechanic : BaseMechanic
    {
        private readonly IFieldModel _fieldModel;
        private readonly IMovingController _movingController;

        /// <summary>
        /// Item types a bug passes over without swapping; these items stay where they are.
        /// </summary>
        private List<ItemType> _throughItems = new List<ItemType>() {ItemType.Sphere};

        private int _flyingBugsCount;

        public BugMechanic(IFieldModel fieldModel, IMovingController movingController)
        {
            _fieldModel = fieldModel;
            _movingController = movingController;
        }

        public override MechanicType MechanicType => MechanicType.Bug;

        public override IEnumerator Execute()
        {
            IsCompleted = true;
            _flyingBugsCount = 0;
            
            bool isMechanicPerforming = false;
            List<Bug> bugs = GetBugs();
            foreach (Bug bug in bugs)
            {
                if (bug.ReceivedDamageCount == 0)
                    continue;

                ItemCoords prevCoords = bug.Coords;
                ItemCoords targetCoords = GetTargetCoords(bug);
                // An unchanged J means GetTargetCoords swapped nothing, for example for a bug
                // already on top. Such a bug does not fly but can still be collected below.
                if (targetCoords.J == prevCoords.J)
                    continue;

                isMechanicPerforming = true;
                _flyingBugsCount++;
                bug.Fly(targetCoords, OnBugFlown);
            }

            _movingController.StartMove();
            while (_flyingBugsCount > 0)
                yield return new WaitForEndOfFrame();

            // Runs over every gathered bug, including undamaged or unmoved ones, so each leaves
            // this step with zero damage unless it is collected.
            foreach (Bug bug in bugs)
            {
                if (bug.IsCollectable)
                    bug.Collect();
                else
                    bug.ReceivedDamageCount = 0;
            }

            if (isMechanicPerforming)
                yield return new WaitForSeconds(0.3f);
        }

        private void OnBugFlown()
        {
            _flyingBugsCount--;
        }

        private ItemCoords GetTargetCoords(Bug bug)
        {
            int damage = bug.ReceivedDamageCount;
            ItemCoords prevCoords = bug.Coords;
            // A bug that is already on top flies nowhere and is only marked for collection.
            if (_fieldModel.IsOnTop(bug))
            {
                bug.IsCollectable = true;
                return bug.Coords;
            }

            // Each pass tries the next cell toward J = 0; holes and pass-through items are skipped
            // without using up damage.
            for (int j = bug.Coords.J - 1; j >= 0; j--)
            {
                if (damage == 0)
                    break;
                
                Cell cell = _fieldModel.GetCell(bug.Coords.I, j);
                if (cell.IsAnyHole())
                    continue;
                
                if (cell.Item != null && _throughItems.Contains(cell.Item.ItemType))
                    continue;

                if (cell.Item == null || cell.IsUnderBlockers() || !cell.Item.HasProperty(ItemProperty.Movable))
                    break;
                
                BaseItem item = cell.Item;
                ItemCoords itemCoords = item.Coords;

                // Both cells are rewritten before the Coords swap below, because each lookup
                // relies on the old coordinates.
                _fieldModel.GetCell(item.Coords).Item = bug;
                _fieldModel.GetCell(bug.Coords).Item = item;

                item.Coords = bug.Coords;
                bug.Coords = itemCoords;

                // prevCoords is where the bug stood before this swap, which is also where the item
                // now sits.
                MoveInfo moveInfo = new MoveInfo(item, prevCoords);
                _movingController.AddItemToQueue(moveInfo);

                prevCoords = itemCoords;
                damage--;

                // Reaching the top with damage left over marks the bug collectable; for example,
                // with damage 2, one swap lands it on top with 1 left.
                if (_fieldModel.IsOnTop(bug) && damage > 0)
                    bug.IsCollectable = true;
            }

            // Example: a bug at J = 5 with damage 2 and movable items at J = 4 and J = 3 swaps
            // twice and returns J = 3 with its damage spent.
            return prevCoords;
        }

        private List<Bug> GetBugs()
        {
            List<Bug> bugs = new List<Bug>();
            Cell[,] cells = _fieldModel.Cells;
            int numXDimension = cells.GetLength(0);
            int numYDimension = cells.GetLength(1);
            for (int i = 0; i < numXDimension; i++)
            {
                for (int j = 0; j < numYDimension; j++)
                {
                    Cell cell = cells[i, j];
                    if (cell.Item == null ||
                        cell.Item.ItemType != ItemType.Bug ||
                        cell.IsUnderBlockers())
                        continue;

                    bugs.Add(cell.Item as Bug);
                }
            }

            return bugs;
        }
    }
}
