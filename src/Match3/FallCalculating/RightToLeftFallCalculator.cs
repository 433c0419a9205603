/*
 * Moves pieces toward column 0: each piece slides to smaller column indices within its row, the
 * field is rewritten immediately, and each slide is queued on the ItemsMover. MoveDown(column,row)
 * walks one piece left, jumping through holes and stopping at occupied cells or at Left edges
 * found by CheckBottomEdge. MoveDiag tries one slip one column left and a row up or down.
 * CheckDiag allows it unless the cell above or below the piece and the cell to its left are both
 * blocked.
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

    public class RightToLeftFallCalculator : FallCalculator
    {
        private readonly Field _field;

        public RightToLeftFallCalculator(ItemsMover itemsMover, IItemsGenerator itemsGenerator, Field field) : base(itemsMover, itemsGenerator)
        {
            _field = field;
        }

        protected override bool MoveDown()
        {
            var wasMoved = false;
            // Rows and columns both run from 0 upward, so pieces nearest column 0 move first and
            // leave room for those to their right.
            for (var i = 0; i < _field.RowsCount; i++)
            {
                for (var j = 0; j < _field.ColumnsCount; j++)
                {
                    // Argument order is column j, then row i.
                    MoveDown(j, i, ref wasMoved);
                }
            }

            return wasMoved;
        }

        /// <summary>
        /// Slides one piece toward column 0 until it meets a Left edge, a wall, or a piece that is
        /// not a through hole.
        /// </summary>
        protected override void MoveDown(int column, int row, ref bool wasMoved)
        {
            var startingCell = _field.GetCell(column, row);

            if (startingCell == null || startingCell.Item == null || startingCell.IsUnderBlockers() || startingCell.Item.IsMovable == false)
            {
                return;
            }

            var moveDataSequence = new MoveDataSequence(startingCell.Item);
            // This CheckBottomEdge never reports a portal, so the value stays false and all steps
            // are Classic.
            var isPortalPassed = false;
            var currentPosition = startingCell.Coords;

            // Example: a piece in column 4, with columns 3 and 2 empty and column 1 occupied,
            // records steps to columns 3 and 2 and then stops at column 1. Missing cells are
            // skipped, through holes are jumped, and the item always comes from currentPosition.
            for (var index = column; index >= 0; index--)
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
                    // Through-hole cells are passed over, and only a Left edge on one of them stops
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
                    // index only falls, so only the starting cell can match currentPosition, and
                    // other occupied cells end the slide.
                    if (cell.Coords != currentPosition)
                    {
                        break;
                    }
                }

                // A Left edge on the cell just entered, or on the starting cell, ends the slide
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

            if (moveDataSequence.Data.Count == 0)
            {
                return;
            }


            _itemsMover.AddSequence(moveDataSequence);
            wasMoved = true;
        }

        protected override bool MoveDiag()
        {
            // Columns run from the last down to 0 and rows from 0 upward, and the first successful
            // slip returns at once.
            for (var column = _field.ColumnsCount - 1; column >= 0; column--)
            {
                for (var row = 0; row < _field.RowsCount; row++)
                {
                    var startingCell = _field.GetCell(column, row);

                    if (startingCell == null || startingCell.Item == null || startingCell.IsUnderBlockers() || startingCell.Item.IsMovable == false)
                    {
                        continue;
                    }

                    // Both targets sit one column left: the row above is checked with edge Top,
                    // then the row below with edge Bottom.
                    var left = column - 1;

                    //top left
                    var topLeft = row - 1;
                    var isWasMoved = CheckDiag(column, row, left, topLeft, EdgeType.Top);
                    if (isWasMoved)
                    {
                        return true;
                    }

                    //bottom left
                    var bottomLeft = row + 1;
                    isWasMoved = CheckDiag(column, row, left, bottomLeft, EdgeType.Bottom);
            
                    if (isWasMoved)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Example: a piece at column 3, row 2 aiming at the empty column 2, row 1 tests column 3,
        /// row 1 (same column, target row) and column 2, row 2 (same row, target column). The slip
        /// is refused only if both are blocked.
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
                isBlocking = neighborMid.Item != null && neighborMid.IsHole() == false && neighborMid.Item.IsMovable == false;
            }
            if (isBlocking == false)
            {
                // The middle cell also blocks if it has the edge opposite edgeToCheck or a Left
                // edge.
                isBlocking = neighborMid.ContainsEdge(edgeToCheck.GetOppositeEdge()) || neighborMid.ContainsEdge(EdgeType.Left);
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
                    // The cell on the left also blocks if it has edgeToCheck or a Right edge.
                    isBottomBlocking = neighborBottom.ContainsEdge(edgeToCheck) || neighborBottom.ContainsEdge(EdgeType.Right);
                }

                canMove = !isBottomBlocking;
            }

            // The field is updated before the move is queued, so later passes see the slipped
            // piece.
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
            // Only a Left edge matters, and axis, checkingAxis, isPortal and isContinue stay as
            // they were.
            if (checkingCell.ContainsEdge(EdgeType.Left))
            {
                isBreak = true;
            }
        }
    }
}
