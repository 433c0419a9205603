/*
 * Moves pieces toward row 0: a piece slides to lower row indices, the field's cell contents are
 * rewritten at once, and each slide is queued on the ItemsMover to be animated later.
 * FallCalculator drives the work, sweeping the grid with MoveDown and, once nothing moves or
 * spawns, asking MoveDiag for a single diagonal slip. MoveDown(column,row) walks one piece cell by
 * cell, jumping through holes and stopping at occupied cells or at Top edges found by
 * CheckBottomEdge. CheckDiag moves a piece one row toward 0 and one column aside unless both
 * orthogonal routes around that corner are blocked.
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

    public class BottomUpFallCalculator : FallCalculator
    {
        private readonly Field _field;

        public BottomUpFallCalculator(ItemsMover itemsMover, IItemsGenerator itemsGenerator, Field field) : base(itemsMover, itemsGenerator)
        {
            _field = field;
        }

        protected override bool MoveDown()
        {
            var wasMoved = false;
            // Rows are walked from 0 upward, so pieces nearest row 0 slide first and free space
            // for the pieces behind them in the same sweep.
            for (var i = _field.ColumnsCount - 1; i >= 0; i--)
            {
                for (var j = 0; j < _field.RowsCount; j++)
                {
                    // The per-cell call only ever sets wasMoved to true, so it ends true if any
                    // piece in the sweep moved.
                    MoveDown(i, j, ref wasMoved);
                }
            }

            return wasMoved;
        }

        /// <summary>
        /// Slides one piece toward row 0 until it meets a wall, a piece that is not a through hole,
        /// or a Top edge. The field is updated at once, and the path is queued for animation only
        /// when at least one step was made.
        /// </summary>
        protected override void MoveDown(int column, int row, ref bool wasMoved)
        {
            var startingCell = _field.GetCell(column, row);

            if (startingCell == null || startingCell.Item == null || startingCell.IsUnderBlockers() || startingCell.Item.IsMovable == false)
            {
                return;
            }

            var moveDataSequence = new MoveDataSequence(startingCell.Item);
            // This class's CheckBottomEdge never sets isPortal, so the value stays false and every
            // step is queued as Classic.
            var isPortalPassed = false;
            var currentPosition = startingCell.Coords;

            // The first pass sees the starting cell itself. Example: a piece in row 3, with rows 2
            // and 1 empty and row 0 occupied, records steps to rows 2 and 1 and then stops at row
            // 0. Missing cells are skipped, so a piece can land beyond a gap.
            for (var index = row; index >= 0; index--)
            {
                bool isContinue = false, isBreak = false;

                var cell = _field.GetCell(column, index);
                if (cell == null)
                {
                    continue;
                }

                if (cell.Item == null)
                {
                    var coords = new Coords(column, index);
                    moveDataSequence.Data.Add(new MoveData(coords, isPortalPassed ? MovingType.Portal : MovingType.Classic));
                    // The item is taken from currentPosition and not from the previous index,
                    // because through holes and missing cells in between are never filled.
                    cell.Item = _field.Cells[currentPosition.Column, currentPosition.Row].Item;
                    _field.Cells[currentPosition.Column, currentPosition.Row].Item = null;
                    currentPosition = coords;
                    isPortalPassed = false;
                }

                else
                {
                    // Through-hole cells are passed over without being filled; they only stop the
                    // piece if they carry a Top edge.
                    if (cell.Item.ItemId == Scenes.Match3.Items.ItemId.ThroughHole)
                    {
                        CheckBottomEdge(cell, ref column, ref index, ref isPortalPassed, ref isContinue, ref isBreak);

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

                    // index only falls, so only the starting cell can equal currentPosition, and
                    // any other occupied cell ends the slide.
                    if (cell.Coords != currentPosition)
                    {
                        break;
                    }
                }

                // A Top edge on the cell just entered, or on the starting cell, stops the slide
                // there.
                CheckBottomEdge(cell, ref column, ref index, ref isPortalPassed, ref isContinue, ref isBreak);

                if (isContinue)
                {
                    continue;
                }
                if (isBreak)
                {
                    break;
                }
            }

            if (moveDataSequence.Data.Count == 0)
            {
                return;
            }

            _itemsMover.AddSequence(moveDataSequence);
            wasMoved = true;
        }

        protected override bool MoveDiag()
        {
            // Here the variable named column indexes rows and the one named row indexes columns,
            // as GetCell(row, column) shows. Both run from the last index down to 0.
            for (int column = _field.RowsCount - 1; column >= 0; column--)
            {
                for (int row = _field.ColumnsCount - 1; row >= 0; row--)
                {
                    var startingCell = _field.GetCell(row, column);

                    if (startingCell == null || startingCell.Item == null || startingCell.IsUnderBlockers() || startingCell.Item.IsMovable == false)
                    {
                        continue;
                    }

                    // Both targets are one row closer to 0. The one a column lower is checked
                    // against a Left edge, then the one a column higher against a Right edge, and
                    // the first success ends the call.
                    var left = column - 1;

                    //top left
                    var topLeft = row - 1;
                    var isWasMoved = CheckDiag(row, column, topLeft, left, EdgeType.Left);
                    if (isWasMoved)
                    {
                        return true;
                    }

                    //bottom left
                    var bottomLeft = row + 1;
                    isWasMoved = CheckDiag(row, column, bottomLeft, left, EdgeType.Right);

                    if (isWasMoved)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Moves the piece directly to (newColumn,newRow) when that cell exists and is empty,
        /// unless the side cell (newColumn,row) and the lower cell (column,newRow) are both
        /// blocked. Example: a piece at column 3, row 2 aiming at column 2, row 1 tests column 2,
        /// row 2 and column 3, row 1.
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

            var neighborSide = _field.Cells[newColumn, row];

            var isBlocking = neighborSide.IsUnderBlockers();
            if (isBlocking == false)
            {
                isBlocking = neighborSide.Item != null && neighborSide.IsHole() == false && neighborSide.Item.IsMovable == false;
            }
            if (isBlocking == false)
            {
                // The side cell also blocks if it has the edge opposite edgeToCheck, as
                // GetOppositeEdge returns it, or a Top edge.
                isBlocking = neighborSide.ContainsEdge(edgeToCheck.GetOppositeEdge()) || neighborSide.ContainsEdge(EdgeType.Top);
            }
            if (isBlocking)
            {
                var neighborBottom = _field.Cells[column, newRow];
                var isBottomBlocking = neighborBottom.IsUnderBlockers();
                if (isBottomBlocking == false)
                {
                    isBottomBlocking = neighborBottom.Item != null && neighborBottom.IsHole() == false && neighborBottom.Item.IsMovable == false;
                }
                if (isBottomBlocking == false)
                {
                    // The lower cell also blocks if it has edgeToCheck itself or a Bottom edge.
                    isBottomBlocking = neighborBottom.ContainsEdge(edgeToCheck) || neighborBottom.ContainsEdge(EdgeType.Bottom);
                }

                canMove = !isBottomBlocking;
            }

            if (canMove)
            {
                //Move
                _field.Cells[newColumn, newRow].Item = _field.Cells[column, row].Item;
                _field.Cells[column, row].Item = null;


                // A diagonal slip is a single Classic step with no portal handling.
                var move = new MoveDataSequence(_field.Cells[newColumn, newRow].Item, new MoveData(new Coords(newColumn, newRow), MovingType.Classic));
                _itemsMover.AddSequence(move);
                return true;
            }
            return false;
        }

        protected override void CheckBottomEdge(Cell checkingCell, ref int axis, ref int checkingAxis,
            ref bool isPortal, ref bool isContinue, ref bool isBreak)
        {
            // Only a Top edge matters here, and the axis, portal and continue parameters are left
            // untouched.
            if (checkingCell.ContainsEdge(EdgeType.Top))
            {
                isBreak = true;
            }
        }
    }
}
