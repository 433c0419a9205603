/*
 * Moves each bug that is not under blockers one step per pass while it has moves left. A bug the
 * field reports as on top is marked for collection. Any other bug swaps with the item found by
 * GetTargetCoords, and the displaced item is queued on the ItemsMover to animate into the bug's
 * old cell. Execute starts all moves, waits until every Fly callback has fired, and then collects
 * the marked bugs. When anything changed, it calls onFieldChanged and leaves IsCompleted false.
 * IsCompleted is set only on a pass where no bug acted.
 */
using System.Collections;
using System.Collections.Generic;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items;
using Match3.Items.Main;
using Match3.Items.Main.Bugs;
using Match3.ItemsMoving;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using UnityEngine;

namespace Match3.Mechanics.Bugs
{
    using MovingType = global::Match3.ItemsMoving.MovingType;

    public class BugsMechanic : Mechanic
    {
        private readonly Field _field;
        private readonly ItemsMover _itemsMover;
        
        /// <summary>
        /// Counts Fly animations still running; each callback decrements it.
        /// </summary>
        private int _flyingBugsCount;

        public BugsMechanic(Field field, ItemsMover itemsMover)
        {
            _field = field;
            _itemsMover = itemsMover;
        }

        public override MechanicId MechanicId => Mechanics.MechanicId.Bug;

        public override IEnumerator Execute(System.Action onFieldChanged)
        {
            // Reset on each pass, since the mechanic runs repeatedly until a pass changes nothing.
            _flyingBugsCount = 0;
            
            bool isMechanicPerforming = false;
            List<Bug> bugs = GetBugs();

            foreach (Bug bug in bugs)
            {
                if (bug.Moves == 0)
                    continue;
                
                if (_field.IsOnTop(bug))
                {
                    bug.ReadyToBeCollected = true;
                    isMechanicPerforming = true;
                    
                    continue;
                }

                Coords from = bug.Coords;
                Coords to = GetTargetCoords(bug);
                
                // An unchanged row means the scan found no target, so the bug's moves drop to 0
                // and it is skipped from then on.
                if (to.Row == from.Row)
                {
                    bug.Moves = 0;
                    
                    continue;
                }

                // Read before the swap, because afterwards this cell holds the bug.
                IMainItem targetItem = _field.GetCell(to)
                    .Item;

                Coords oldBugCoords = bug.Coords;
                
                _field.SwapItems(bug.Coords, to);
                
                // The displaced item animates from its new logical cell into the bug's former
                // coords.
                MoveDataSequence bugSequence = new MoveDataSequence(targetItem,
                    new MoveData(oldBugCoords, MovingType.Classic));
                
                _itemsMover.AddSequence(bugSequence);
                
                isMechanicPerforming = true;
                
                _flyingBugsCount++;
                bug.Moves--;
                bug.Fly(() =>
                {
                    _flyingBugsCount--;
                });
            }

            _itemsMover.StartMove();

            // Waits until every bug started this pass has finished its flight before collecting.
            while (_flyingBugsCount > 0)
                yield return new WaitForEndOfFrame();

            foreach (Bug bug in bugs)
            {
                if (bug.ReadyToBeCollected)
                    bug.Collect();
            }
            
            if (isMechanicPerforming)
            {
                onFieldChanged.Invoke();
                
                yield return new WaitForSeconds(0.3f);
            }
            else
            {
                IsCompleted = true;
            }
        }

        /// <summary>
        /// Scans cells below the item in decreasing row order and returns the first movable item's
        /// coords. It stops early at a blocker, a bottom edge, an empty cell or an immovable item,
        /// and skips holes and through items. Example: for a bug at row 5 with a sphere at row 4
        /// and a movable item at row 3, the result is row 3. With no hit, it returns the item's own
        /// coords.
        /// </summary>
        private Coords GetTargetCoords(IItem item)
        {
            Coords target = item.Coords;

            for (int row = item.Coords.Row - 1; row >= 0; row--)
            {
                Cell lowerCell = _field.GetCell(item.Coords.Column, row);

                // The empty-cell test runs first, so an empty hole ends the scan rather than being
                // skipped.
                if (lowerCell.IsUnderBlockers() ||
                    lowerCell.ContainsEdge(EdgeType.Bottom) ||
                    lowerCell.Item == null)
                    break;

                if (lowerCell.IsHole() ||
                    BugsMechanicConstants.ThroughItemsIds.Contains(lowerCell.Item.ItemId))
                    continue;

                if (lowerCell.IsHole() == false && lowerCell.Item.IsMovable == false)
                    break;

                target = lowerCell.Item.Coords;
                break;
            }

            return target;
        }

        /// <summary>
        /// Gathers bugs across the whole grid; bugs under any blocker are left out and do not move.
        /// </summary>
        private List<Bug> GetBugs()
        {
            List<Bug> bugs = new List<Bug>();

            Cell[,] cells = _field.Cells;
            int rows = cells.GetLength(0);
            int columns = cells.GetLength(1);

            for (int row = 0; row < rows; row++)
            for (int column = 0; column < columns; column++)
            {
                Cell cell = cells[row, column];

                if (cell.Item == null ||
                    cell.Item.ItemId != ItemId.Bug ||
                    cell.IsUnderBlockers())
                    continue;

                bugs.Add(cell.Item as Bug);
            }

            return bugs;
        }
    }
}
