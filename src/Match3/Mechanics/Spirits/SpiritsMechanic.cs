/*
 * Moves spirit items across the field in rounds and collects them when their moves run out.
 * Execute gathers the spirits not under blockers. Each round, every spirit with moves left jumps
 * to a random neighbouring cell holding a same-coloured Bomb, Owl or Tile; the coroutine waits
 * until all move animations report back, then collects spirits whose CurrentMoves is zero. When a
 * move finishes, the replaced item goes through the task, score and release signals. Rounds repeat
 * until no remaining spirit can move, and the mechanic then marks itself completed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.ItemsMoving.Signals;
using Match3.Items.Main.Bombs;
using Match3.Items.Main.Spirits;
using Match3.Items.Properties;
using Match3.Random;
using Match3.Scores.Signals;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Signals;
using DrareRen.Match3;
using Sounds;
using Match3.Tasks.Signals;
using UnityEngine;

namespace Match3.Mechanics.Spirits
{
    using IColorable = global::Match3.Items.Properties.IColorable;
    using ISuperable = global::Match3.Items.Properties.ISuperable;
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class SpiritsMechanic : Mechanic
    {
        private readonly Field _field;
        private readonly CheckTaskForItem _checkTaskForItem;
        private readonly CheckScoreForItem _checkScoreForItem;
        private readonly ReleaseItem _releaseItem;
        /// <summary>
        /// Count of move animations started in the current round and not yet finished;
        /// OnSpiritMoveFinished decrements it and Execute polls it once per frame.
        /// </summary>
        private int _movingSpirits;
        /// <summary>
        /// Same counting for collect animations, decremented by each Collect callback.
        /// </summary>
        private int _collectingSpirits;

        public SpiritsMechanic(Field field, CheckTaskForItem checkTaskForItem, ReleaseItem releaseItem, 
            CheckScoreForItem checkScoreForItem)
        {
            _field = field;
            _checkTaskForItem = checkTaskForItem;
            _releaseItem = releaseItem;
            _checkScoreForItem = checkScoreForItem;
        }

        public override MechanicId MechanicId => MechanicId.Spirit;

        public override IEnumerator Execute(Action onFieldChanged)
        {
            var spirits = GetMovableSpirits();

            // With no movable spirits the mechanic completes at once without touching the field.
            if (spirits.Count == 0) 
            {
                IsCompleted = true;
                yield break;
            }

            _movingSpirits = 0;
            _collectingSpirits = 0;

            while (true)
            {
                // Reset every round: cells claimed by spirits that have already moved in this
                // round.
                var alreadyUsedTargets = new List<Coords>();
                var isSpiritMoved = false;

                foreach (var spirit in spirits)
                {
                    if (spirit.CurrentMoves == 0)
                    {
                        continue;
                    }

                    var availableMoves = GetAvailableMoves(spirit);
                    availableMoves.RemoveAll(c => alreadyUsedTargets.Contains(c));

                    if (availableMoves.Count == 0)
                    {
                        continue;
                    }

                    // Every candidate cell of this spirit is reserved, not only the chosen one, so
                    // later spirits in the same round cannot land in any cell it could have
                    // reached. Example: if spirit A could reach (1,2) and (2,2) and picks (1,2),
                    // spirit B cannot pick (2,2) until the next round.
                    alreadyUsedTargets.AddRange(availableMoves);
                    isSpiritMoved = true;
                    _movingSpirits++;

                    var targetCoords = availableMoves[Match3Random.Range(0, availableMoves.Count)];

                    // The spirit's old cell is emptied before it lands, so that cell fails the
                    // null-item test for spirits handled later in this round.
                    _field.GetCell(spirit.Coords).Item = null;

                    var targetCell = _field.GetCell(targetCoords);
                    var targetItem = targetCell.Item;
                    // The replaced item is kept in targetItem and is handed to the signals only
                    // when the move animation ends.
                    targetCell.AddItemAsMain(spirit);
                    
                    // A bomb under a spirit is prepared to be eaten before the animation starts.
                    if (targetItem.ItemId == ItemId.Bomb)
                    {
                        ((Bomb)targetItem).PrepareToBeEaten();
                    }

                    spirit.Move(() => { OnSpiritMoveFinished(targetItem); });
                }

                // Fires the field-change callback and the move sound while any move animation of
                // this round is still pending.
                if (_movingSpirits > 0)
                {
                    onFieldChanged.Invoke();
                    SoundsPlayer.Play(SoundId.SpiritMove);
                }

                while (_movingSpirits > 0) 
                {
                    yield return new WaitForEndOfFrame();
                }
                
                // Spirits at zero moves, whether they just moved or never could, are removed from
                // the list and collected, and the loop waits for every collect animation to
                // finish.
                var collectableSpirits = spirits.FindAll(c => c.CurrentMoves == 0);
                if (collectableSpirits.Count > 0)
                {
                    spirits.RemoveAll(c => collectableSpirits.Contains(c));

                    foreach (var spirit in collectableSpirits)
                    {
                        _collectingSpirits++;
                
                        spirit.Collect(() => { _collectingSpirits--; });    
                    }

                    while (_collectingSpirits > 0) 
                    {
                        yield return new WaitForEndOfFrame();
                    }
                }

                // A round in which no spirit moved ends the loop, after that round's collection
                // has run.
                if (!isSpiritMoved)
                {
                    break;
                }
            }

            IsCompleted = true;
        }

        /// <summary>
        /// Called for each spirit when its move animation ends; the counter is decremented last, so
        /// Execute proceeds only after the replaced item has passed through all three signals.
        /// </summary>
        private void OnSpiritMoveFinished(Match3.Items.IItem targetItem)
        {
            _checkTaskForItem.Fire(targetItem);
            _checkScoreForItem.Fire(targetItem);
            _releaseItem.Fire(targetItem);

            _movingSpirits--;
        }

        /// <summary>
        /// Scans the grid row by row; spirits in cells under blockers are left out and neither move
        /// nor get collected in this run.
        /// </summary>
        private List<Spirit> GetMovableSpirits()
        {
            var result = new List<Spirit>();
            var cells = _field.Cells;
            var rowsCount = cells.GetLength(0);
            var columnsCount = cells.GetLength(1);

            for (var r = 0; r < rowsCount; r++)
            {
                for (var c = 0; c < columnsCount; c++)
                {
                    var cell = cells[r, c];

                    if (cell.Item == null ||
                        cell.Item.ItemId != ItemId.Spirit ||
                        cell.IsUnderBlockers())
                    {
                        continue;
                    }

                    result.Add(cell.Item as Spirit);
                }
            }

            return result;
        }

        /// <summary>
        /// Checks the eight neighbours in the order top-left, top, top-right, left, right,
        /// bottom-left, bottom, bottom-right, where row - 1 is the top side. Each diagonal check
        /// gets the two edges of the current cell that face that corner.
        /// </summary>
        private List<Coords> GetAvailableMoves(Spirit spirit)
        {
            var result = new List<Coords>();
            var column = spirit.Coords.Column;
            var row = spirit.Coords.Row;
            var currentCell = _field.GetCell(column, row);
            var spiritColor = ((IColorable) spirit).Color;

            CheckCellForDiagMove(column - 1, row - 1, currentCell, result, spiritColor, new List<EdgeType>{EdgeType.Left, EdgeType.Top});
            CheckCellForDirectMove(column, row - 1, currentCell, result, spiritColor);
            CheckCellForDiagMove(column + 1, row - 1, currentCell, result, spiritColor, new List<EdgeType>{EdgeType.Right, EdgeType.Top});
            CheckCellForDirectMove(column - 1, row, currentCell, result, spiritColor);
            CheckCellForDirectMove(column + 1, row, currentCell, result, spiritColor);
            CheckCellForDiagMove(column - 1, row + 1, currentCell, result, spiritColor, new List<EdgeType>{EdgeType.Left, EdgeType.Bottom});
            CheckCellForDirectMove(column, row + 1, currentCell, result, spiritColor);
            CheckCellForDiagMove(column + 1, row + 1, currentCell, result, spiritColor, new List<EdgeType>{EdgeType.Right, EdgeType.Bottom});

            return result;
        }

        /// <summary>
        /// Accepts a side neighbour when it holds a Bomb, Owl or Tile that is not a SuperLong, has
        /// the spirit's colour, is not under blockers, and has no edge between it and the spirit's
        /// cell. A null cell is skipped.
        /// </summary>
        private void CheckCellForDirectMove(int column, int row, Cell fromCell, ICollection<Coords> result,
            ItemColor spiritColor)
        {
            var cell = _field.GetCell(column, row);

            if (cell == null ||
                cell.Item == null ||
                cell.IsUnderBlockers() ||
                !SpiritsMechanicConstants.ValidItemsForMove.Contains(cell.Item.ItemId))
            {
                return;
            }

            var super = (ISuperable) cell.Item;

            if (super != null && super.SuperId == Scenes.Match3.Items.Components.Supers.SuperId.SuperLong)
            {
                return;
            }

            var colorable = (IColorable) cell.Item;

            if (colorable == null || colorable.Color != spiritColor)
            {
                return;
            }

            var toCell = _field.GetCell(column, row);

            if (_field.ContainsEdgesBetweenCoords(toCell.Coords, fromCell.Coords))
            {
                return;
            }

            result.Add(cell.Coords);
        }

        /// <summary>
        /// Applies the same item rules as a direct move, but the edge test is looser: the corner is
        /// closed only when the current cell has one of the given edges and the target has the
        /// opposite of one of them. Example: moving up-left with Left and Top, a Top edge on the
        /// current cell plus a Bottom edge on the target blocks the move, while a Top edge on the
        /// current cell alone does not.
        /// </summary>
        private void CheckCellForDiagMove(int column, int row, Cell fromCell, ICollection<Coords> result,
            ItemColor spiritColor, List<EdgeType> edges)
        {
            var cell = _field.GetCell(column, row);

            if (cell == null ||
                cell.Item == null ||
                cell.IsUnderBlockers() ||
                !SpiritsMechanicConstants.ValidItemsForMove.Contains(cell.Item.ItemId))
            {
                return;
            }

            var super = (ISuperable) cell.Item;

            if (super != null && super.SuperId == Scenes.Match3.Items.Components.Supers.SuperId.SuperLong)
            {
                return;
            }

            var colorable = (IColorable) cell.Item;

            if (colorable == null || colorable.Color != spiritColor)
            {
                return;
            }

            var toCell = _field.GetCell(column, row);

            if (edges.Any(fromCell.ContainsEdge) &&
                edges.Any(e => toCell.ContainsEdge(e.GetOppositeEdge())))
            {
                return;
            }

            result.Add(cell.Coords);
        }
    }
}
