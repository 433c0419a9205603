/*
 * Moves pieces downward, with portals: each piece slides toward higher row indices, the field is
 * rewritten at once, and each slide is queued on the ItemsMover. MoveDown(column,row) walks one
 * piece down and jumps through holes. Its CheckBottomEdge stops the piece at a plain Bottom edge,
 * but a Bottom edge with a portal redirects the walk by changing both the column and the row
 * index. MoveDiag tries one slip one row down and a column right or left. CheckDiag allows it
 * unless both the cell beside the piece and the cell below it are blocked.
 */
using Match3.Fields;
using Match3.Fields.Cells;
using Match3.Items.Properties;
using Match3.ItemsGenerating;
using Match3.ItemsMoving;
using Scenes.Match3.Fields;
using DrareRen.Match3;

namespace Match3.FallCalculating
{
    using IItemsGenerator = global::Match3.ItemsGenerating.IItemsGenerator;
    using MovingType = global::Match3.ItemsMoving.MovingType;

    public class TopDownFallCalculator : FallCalculator
    {
        private readonly Field _field;

        public TopDownFallCalculator(ItemsMover itemsMover, IItemsGenerator itemsGenerator, Field field) : base(itemsMover, itemsGenerator)
        {
            _field = field;
        }

        protected override bool MoveDown()
        {
            var wasMoved = false;
            // Rows are scanned from the bottom (RowsCount - 1) up, so lower pieces clear space
            // first.
            for (var i = 0; i < _field.ColumnsCount; i++)
            {
                for (var j = _field.RowsCount - 1; j >= 0; j--)
                {
                    // Argument order is column i, then row j.
                    MoveDown(i, j, ref wasMoved);
                }
            }

            return wasMoved;
        }

        /// <summary>
        /// Slides one piece downward. A Bottom edge that has a portal sends the scan on to the
        /// portal's target column, and the next step there is marked Portal.
        /// </summary>
        protected override void MoveDown(int column, int row, ref bool wasMoved)
        {
            var startingCell = _field.GetCell(column, row);

            if (startingCell == null || startingCell.Item == null || startingCell.IsUnderBlockers() || startingCell.Item.IsMovable == false)
            {
                return;
            }

            var moveDataSequence = new MoveDataSequence(startingCell.Item);
            var isPortalPassed = false;
            var currentPosition = startingCell.Coords;

            // column can change inside this loop, because it is passed by ref to CheckBottomEdge.
            // After a portal, the walk goes on in the target column.
            for (var index = row; index < _field.RowsCount; index++)
            {
                bool isContinue = false, isBreak = false;

                var cell = _field.GetCell(column, index);
                if (cell == null)
                {
                    continue;
                }

                if (cell.Item == null)
                {
                    // Coords uses the current column, which a portal may have changed.
                    var coords = new Coords(column, index);
                    moveDataSequence.Data.Add(new MoveData(coords, isPortalPassed ? MovingType.Portal : MovingType.Classic));
                    cell.Item = _field.Cells[currentPosition.Column, currentPosition.Row].Item;
                    _field.Cells[currentPosition.Column, currentPosition.Row].Item = null;
                    currentPosition = coords;
                    // Only the first step after a portal is animated as Portal.
                    isPortalPassed = false;
                }

                else
                {
                    // Through-hole cells are passed over, but a portal or wall on their Bottom edge
                    // still applies.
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

                    // Any occupied cell other than the one the piece currently sits in ends the
                    // slide.
                    if (cell.Coords != currentPosition)
                    {
                        break;
                    }
                }

                // This check runs on the cell just entered and on the starting cell, so a piece
                // that already stands on a portal edge jumps at once.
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
            // The variable named column walks rows from 0, and the one named row walks columns
            // from 0, as GetCell(row, column) shows. The top rows are therefore tried first.
            for (var column = 0; column < _field.RowsCount; column++)
            {
                for (var row = 0; row < _field.ColumnsCount; row++)
                {
                    var startingCell = _field.GetCell(row, column);

                    if (startingCell == null || startingCell.Item == null || startingCell.IsUnderBlockers() || startingCell.Item.IsMovable == false)
                    {
                        continue;
                    }

                    // bottom is the next row down. The lower-right target, checked with edge
                    // Right, is tried before the lower-left one, checked with edge Left.
                    var bottom = column + 1;

                    //bottom right
                    var bottomRight = row + 1;
                    var isWasMoved = CheckDiag(row, column, bottomRight, bottom, EdgeType.Right);
                    if (isWasMoved)
                    {
                        return true;
                    }

                    //bottom left
                    var bottomLeft = row - 1;
                    isWasMoved = CheckDiag(row, column, bottomLeft, bottom, EdgeType.Left);

                    if (isWasMoved)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Example: a piece at column 2, row 1 aiming at the empty column 3, row 2 tests column 3,
        /// row 1 beside it and column 2, row 2 below it. The slip is refused only when both are
        /// blocked by blockers, an immovable non-hole item, or an edge.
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
                // The side cell also blocks if it has the edge opposite edgeToCheck or a Bottom
                // edge.
                isBlocking = neighborSide.ContainsEdge(edgeToCheck.GetOppositeEdge()) || neighborSide.ContainsEdge(EdgeType.Bottom);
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
                    // The cell below also blocks if it has edgeToCheck or a Top edge.
                    isBottomBlocking = neighborBottom.ContainsEdge(edgeToCheck) || neighborBottom.ContainsEdge(EdgeType.Top);
                }

                canMove = !isBottomBlocking;
            }

            if (canMove)
            {
                //Move
                _field.Cells[newColumn, newRow].Item = _field.Cells[column, row].Item;
                _field.Cells[column, row].Item = null;


                // Diagonal slips never use portals and are always a single Classic step.
                var move = new MoveDataSequence(_field.Cells[newColumn, newRow].Item, 
                    new MoveData(new Coords(newColumn, newRow), MovingType.Classic));
                _itemsMover.AddSequence(move);
                return true;
            }

            return false;
        }

        /// <summary>
        /// When a portal is found, this rewrites the caller's column and index through axis and
        /// checkingAxis.
        /// </summary>
        protected override void CheckBottomEdge(Cell checkingCell, ref int axis, ref int checkingAxis,
            ref bool isPortal, ref bool isContinue, ref bool isBreak)
        {
            if (checkingCell.ContainsEdge(EdgeType.Bottom))
            {
                var portable = checkingCell.GetPortableEdge(EdgeType.Bottom);
                if (portable != null)
                {
                    var coords = portable.TargetCoords;
                    axis = coords.Column;
                    // The row is set one above the target because the caller's for loop adds one
                    // before the next check. Example: a portal to column 4, row 0 sets column 4
                    // and index -1, and the next pass reads column 4, row 0.
                    checkingAxis = coords.Row - 1;
                    isPortal = true;
                    isContinue = true;
                    return;
                }

                // A Bottom edge without a portal acts as a wall and ends the slide.
                isBreak = true;
            }
        }
    }
}
