/*
 * Moves damaged bugs upward through the field and collects those that have reached the top. For
 * each bug not under a blocker and with damage above zero, Execute either flags it collectable
 * when the field reports it on top, or asks GetTargetCoords for a new position. GetTargetCoords
 * swaps the bug with the first movable item above it and queues that item's move. The coroutine
 * then waits for every fly callback before collecting flagged bugs, and sets IsCompleted only on a
 * pass where nothing flew or was flagged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Game_Legacy.GameField;
using Game_Legacy.Moving;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using UnityEngine;

namespace Game_Legacy.Mechanics
{
    public class BugMechanic : BaseMechanic
    {
        private readonly IField _field;
        private readonly IMovingController _movingController;

        /// <summary>
        /// Incremented per bug that starts flying and decremented by OnBugFlown; Execute waits for
        /// it to return to zero.
        /// </summary>
        private int _flyingBugsCount = 0;

        /// <summary>
        /// Item ids the bug passes over without swapping when searching upward.
        /// </summary>
        private List<ItemId> _throughItems = new List<ItemId> { ItemId.Sphere };

        #region IMechanic implementation

        public override MechanicType MechanicType { get { return MechanicType.Bug; } }
        
        public BugMechanic(IField field, IMovingController movingController)
		{
            _field = field;
            _movingController = movingController;
        }

        public override IEnumerator Execute(Action onFieldChanged)
        {
            _flyingBugsCount = 0;
            bool isMechanicPerforming = false;

            var bugs = GetBugs();

            foreach (var bug in bugs)
            {
                if (bug.ReceivedDamageCount == 0)
                {
                    continue;
                }

                if (_field.IsOnTop(bug))
                {
                    bug.IsCollectable = true;

                    isMechanicPerforming = true;
                    continue;
                }

                // Captured before GetTargetCoords, which rewrites bug.Coords when it swaps, so the
                // row comparison below uses the original row.
                var bugCoords = bug.Coords;
                var targetCoords = GetTargetCoords(bug);
                
                if (targetCoords.Row == bugCoords.Row)
                {
                    // No place to rise to, so remaining damage is discarded and the bug stays.
                    bug.ReceivedDamageCount = 0;
                    continue;
                }

                isMechanicPerforming = true;

                _flyingBugsCount++;

                // Each flight spends one damage point; any points left over stay on the bug.
                bug.ReceivedDamageCount--;

                bug.Fly(targetCoords, OnBugFlown);
            }

            // Starts the sequences GetTargetCoords queued for the displaced items, running
            // alongside the bugs' flights.
            _movingController.StartMove(null, MovingType.Move);

            while (_flyingBugsCount > 0)
            {
                yield return new WaitForEndOfFrame();
            }

            foreach (var bug in bugs)
            {
                if (bug.IsCollectable)
                {
                    bug.Collect();
                }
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

        #endregion

        private void OnBugFlown()
        {
            _flyingBugsCount--;
        }

        private Coords GetTargetCoords(Bug bug)
        {
            var bugCoords = bug.Coords;

            var targetCoords = bugCoords;

            // Scans upward from the row just above the bug. A blocker, a bottom edge on the
            // scanned cell or an empty cell ends the search with no move.
            for (int row = bug.Coords.Row - 1; row >= 0; row--)
            {
                var cell = _field.GetCell(bug.Coords.Column, row);

                if (cell.IsUnderBlockers() ||
                    cell.ContainsEdge(EdgeType.Bottom) ||
                    cell.Item == null)
                {
                    break;
                }

                if (cell.IsAnyHole() ||
                    _throughItems.Contains(cell.Item.ItemId))
                {
                    continue;
                }

                if (!cell.IsAnyHole() &&
                    !cell.Item.HasProperty(ItemProperty.Movable))
                {
                    break;
                }
                
                var item = cell.Item;

                var itemCoords = item.Coords;

                // Swaps bug and item in the field model immediately, before any animation runs.
                // Example: a bug at row 5, a sphere at row 4 and a movable tile at row 3 leave the
                // bug at row 3 and the tile queued to move down to row 5.
                _field.GetCell(item.Coords).Item = bug;
                _field.GetCell(bug.Coords).Item = item;

                item.Coords = bug.Coords;
                bug.Coords = itemCoords;

                var sequence = new MoveSequence(item, new MoveUnit(targetCoords, MotionType.Default));

                _movingController.AddSequence(sequence);

                targetCoords = itemCoords;

                break;
            }

            return targetCoords;
        }

        List<Bug> GetBugs()
        {
            var bugs = new List<Bug>();

            var rows = _field.Cells.GetLength(0);
            var columns = _field.Cells.GetLength(1);

            for (int row = 0; row < rows; row++)
            {
                for (int column = 0; column < columns; column++)
                {
                    var cell = _field.Cells[row, column];

                    if (cell.Item == null ||
                        cell.Item.ItemId != ItemId.Bug ||
                        cell.IsUnderBlockers())
                    {
                        continue;
                    }

                    bugs.Add(cell.Item as Bug);
                }
            }

            return bugs;
        }
    }
}
