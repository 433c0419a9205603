/*
 * Moves pieces toward the highest column: each piece slides to larger column indices within its
 * row, the field is rewritten at once, and each slide is queued on the ItemsMover for animation.
 * MoveDown(column,row) walks one piece right, jumping through holes and stopping at occupied cells
 * or at Right edges found by CheckBottomEdge. MoveDiag tries a single slip one column right and
 * one row up or down. CheckDiag allows that slip unless the cell above or below the piece and the
 * cell to its right are both blocked.
 */
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.ItemsGenerating;
using Match3.ItemsMoving;
using Scenes.Match3.Fields;
using DrareRen.Match3;

namespace Match3.FallCalculating
{
    using IItemsGenerator = global::Match3.ItemsGenerating.IItemsGenerator;
    using MovingType = global::Match3.ItemsMoving.MovingType;

    public class LeftToRightFallCalculator : FallCalculator
    {
        private readonly Field _field;

        public LeftToRightFallCalculator(ItemsMover itemsMover, IItemsGenerator itemsGenerator, Field field) : base(itemsMover, itemsGenerator)
        {
            _field = field;
        }

        protected override bool MoveDown()
        {
            var wasMoved = false;
            // Rows run from the last one back to 0 using RowsCount. Columns run from
            // the right edge back, so pieces closest to that edge move first.
            for (var i = _field.RowsCount - 1; i >= 0; i--)
            {
                for (var j = _field.ColumnsCount - 1; j >= 0; j--)
                {
                    // Argument order is column j, then row i.
                    MoveDown(j, i, ref wasMoved);
                }
            }

            return wasMoved;
        }

        /// <summary>
        /// Slides one piece rightward along its row until it meets a Right edge, a wall, or a piece
        /// that is not a through hole.
        /// </summary>
        protected override void MoveDown(int column, int row, ref bool wasMoved)
        {
            var startingCell = _field.GetCell(column, row);

            if (startingCell == null || startingCell.Item == null || startingCell.IsUnderBlockers() || startingCell.Item.IsMovable == false)
            {
                return;
            }

            var moveDataSequence = new MoveDataSequence(startingCell.Item);
            // This CheckBottomEdge ignores portals, so the value stays false and every step is
            // Classic.
            var isPortalPassed = false;
            var currentPosition = startingCell.Coords;

            // The first pass sees the starting cell. Example: a piece in column 1, with columns 2
            // and 3 empty and column 4 occupied, records steps to columns 2 and 3. Missing cells
            // are skipped, through holes are jumped, and the item always comes from
            // currentPosition.
            for (var index = column; index < _field.ColumnsCount; index++)
            {
                bool isContinue = false, isBreak = false;

                var cell = _field.GetCell(index, row);
                if (cell == null)
                {
                    continue;
                }

                if (cell.Item == null)
                {
                    var coords = new Coords(index, row);
                    moveDataSequence.Data.Add(new MoveData(coords, isPortalPassed ? MovingType.Portal : MovingType.Classic));
                    cell.Item = _field.Cells[currentPosition.Column, currentPosition.Row].Item;
                    _field.Cells[currentPosition.Column, currentPosition.Row].Item = null;
                    currentPosition = coords;
                    isPortalPassed = false;
                }

                else
                {
                    // Through-hole cells are passed over, and only a Right edge on one of them stops
                    // the piece.
                    if (cell.Item.ItemId == Scenes.Match3.Items.ItemId.ThroughHole)
                    {
                        CheckBottomEdge(cell, ref row, ref index, ref isPortalPassed, ref isContinue, ref isBreak);

                        if (isContinue)
                        {
                            continue;
                        }
                        if (isBreak)
                        {
                            break;
                        }
                        continue;
                    }
                    // index only grows, so only the starting cell can equal currentPosition, and
                    // any other occupied cell stops the slide.
                    if (cell.Coords != currentPosition)
                    {
                        break;
                    }
                }

                // A Right edge on the cell just entered, or on the starting cell, stops the slide
                // there.
                CheckBottomEdge(cell, ref row, ref index, ref isPortalPassed, ref isContinue, ref isBreak);

                if (isContinue)
                {
                    continue;
                }
                if (isBreak)
                {
                    break;
                }
            }

            // With no steps, no sequence is queued and wasMoved keeps its earlier value.
            if (moveDataSequence.Data.Count == 0)
            {
                return;
            }


            _itemsMover.AddSequence(moveDataSequence);
            wasMoved = true;
        }

        /// <summary>
        /// Columns run from 0 to ColumnsCount - 1. Only the first successful diagonal move is made per call,
        /// so straight falls can run again afterwards.
        /// </summary>
        protected override bool MoveDiag()
        {
            for (var column = 0; column < _field.ColumnsCount; column++)
            {
                for (var row = _field.RowsCount - 1; row >= 0; row--)
                {
                    var startingCell = _field.GetCell(column, row);

                    if (startingCell == null || startingCell.Item == null || startingCell.IsUnderBlockers() || startingCell.Item.IsMovable == false)
                    {
                        continue;
                    }

                    // Both targets are one column to the right: first the row above, checked with
                    // edge Top, then the row below, checked with edge Bottom.
                    var right = column + 1;

                    //top Right
                    var topRight = row - 1;
                    var isWasMoved = CheckDiag(column, row, right, topRight, EdgeType.Top);
                    if (isWasMoved)
                    {
                        return true;
                    }

                    //bottom right
                    var bottomRight = row + 1;
                    isWasMoved = CheckDiag(column, row, right, bottomRight, EdgeType.Bottom);

                    if (isWasMoved)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the piece to the empty cell (newColumn,newRow) unless both corner routes are
        /// blocked: the cell in the piece's column at the target row, and the cell to its right in
        /// the piece's row. Example: a piece at column 1, row 3 aiming at column 2, row 2 tests
        /// column 1, row 2 and column 2, row 3.
        /// </summary>
        private bool CheckDiag(int column, int row, int newColumn, int newRow, EdgeType edgeToCheck)
        {
            var neighbor = _field.GetCell(newColumn, newRow);

            if (neighbor == null)
            {
                return false;
            }
            if (neighbor.Item != null)
            {
                return false;
            }

            var canMove = true;

            var neighborMid = _field.Cells[column, newRow];

            var isBlocking = neighborMid.IsUnderBlockers();
            if (isBlocking == false)
            {
                // A cell blocks when it is under blockers or holds an immovable item that is not a
                // hole.
                isBlocking = neighborMid.Item != null && neighborMid.IsHole() == false && neighborMid.Item.IsMovable == false;
            }
            if (isBlocking == false)
            {
                // The middle cell also blocks if it has the edge opposite edgeToCheck or a Right
                // edge.
                isBlocking = neighborMid.ContainsEdge(edgeToCheck.GetOppositeEdge()) || neighborMid.ContainsEdge(EdgeType.Right);
            }
            if (isBlocking)
            {
                var neighborBottom = _field.Cells[newColumn, row];
                var isBottomBlocking = neighborBottom.IsUnderBlockers();
                if (isBottomBlocking == false)
                {
                    isBottomBlocking = neighborBottom.Item != null && neighborBottom.IsHole() == false && neighborBottom.Item.IsMovable == false;
                }
                if (isBottomBlocking == false)
                {
                    // The cell to the right also blocks if it has edgeToCheck itself or a Left
                    // edge.
                    isBottomBlocking = neighborBottom.ContainsEdge(edgeToCheck) || neighborBottom.ContainsEdge(EdgeType.Left);
                }

                canMove = !isBottomBlocking;
            }

            // The field changes before the animation is queued, so later checks in the same Fall
            // loop see the new position.
            if (canMove)
            {
                //Move
                _field.Cells[newColumn, newRow].Item = _field.Cells[column, row].Item;
                _field.Cells[column, row].Item = null;


                var move = new MoveDataSequence(_field.Cells[newColumn, newRow].Item, 
                    new MoveData(new Coords(newColumn, newRow), MovingType.Classic));
                _itemsMover.AddSequence(move);
                return true;
            }
            return false;
        }

        protected override void CheckBottomEdge(Cell checkingCell, ref int axis, ref int checkingAxis,
            ref bool isPortal, ref bool isContinue, ref bool isBreak)
        {
            // Only the Right edge is checked, and the other ref parameters are not changed.
            if (checkingCell.ContainsEdge(EdgeType.Right))
            {
                isBreak = true;
            }
        }
    }
}
