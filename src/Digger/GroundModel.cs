/*
 * Owns the fixed grid of 7 columns by 101 rows of CellModel, indexed [column, row] and fully built
 * in the constructor; row 0 is where the stone eater starts. GetCellData and Contains check bounds
 * and return null or false, while GetCell indexes directly and throws out of range. The free-row
 * queries serve the generator, and the column and row queries collect cells for booster effects.
 * MoveObject moves the view and then re-keys the object from one cell to another.
 */
using System.Collections.Generic;

namespace Digger
{
    public class GroundModel
    {
        private readonly GroundView _groundView;
        /// <summary>
        /// The sizes 7 and 101 are also hard-coded in the checks and loops below.
        /// </summary>
        public CellModel[,] Cells = new CellModel[7, 101];

        public GroundModel(GroundView groundView)
        {
            _groundView = groundView;
            
            for (int i = 0; i < Cells.GetLength(0); i++)
            {
                for (int j = 0; j < Cells.GetLength(1); j++)
                {
                    Cells[i, j] = new CellModel(new CellCoords(i, j));
                }
            }
        }

        public StoneEaterModel StoneEater { get; set; }

        public bool Contains(int column, int row, ObjectType objectType)
        {
            var cell = GetCellData(column, row);
            if (cell == null)
                return false;

            return cell.Objects.ContainsKey(objectType);
        }

        public CellModel GetCellData(int column, int row)
        {
            if (column < 0 || row < 0 || column >= 7 || row >= 101)
            {
                return null;
            }
            return Cells[column, row];
        }

        /// <summary>
        /// A row is kept only when all 7 cells are Empty and no cell has a forbidden tag directly
        /// above or below it. A non-Empty cell is simply not added, while a forbidden neighbour
        /// breaks out of the row early; either way the count falls short of 7. Example: with
        /// forbidden {Room}, a Room cell at (2, 41) drops rows 40 and 42.
        /// </summary>
        public List<Row> GetFreeRows(List<CellTag> forbiddenAdjacentTags = null)
        {
            var rows = new List<Row>();
            for (int i = 0; i < 101; i++)
            {
                var cellsInRow = new List<CellModel>();
                for (int j = 0; j < 7; j++)
                {
                    if (Cells[j, i].Tag == CellTag.Empty)
                    {
                        if (forbiddenAdjacentTags != null && ((i > 0 && forbiddenAdjacentTags.Contains(Cells[j, i - 1].Tag)) 
                            || (i < 100 && forbiddenAdjacentTags.Contains(Cells[j, i + 1].Tag))))
                        {
                            break;
                        }
                        cellsInRow.Add(Cells[j, i]);
                    }
                }

                if(cellsInRow.Count == 7)
                    rows.Add(new Row(cellsInRow, i));
            }

            return rows;
        }

        /// <summary>
        /// Splits the free rows into runs of consecutive indexes and keeps each run at least
        /// groupHeight long. Example: rows 10 to 13, 20 and 21 with groupHeight 4 give one group,
        /// rows 10 to 13. The run still open when the loop ends is checked after it, and no free
        /// rows means no groups.
        /// </summary>
        public List<List<Row>> GetGroupsOfFreeRows(int groupHeight, List<CellTag> forbiddenAdjacentTags = null)
        {
            var rows = GetFreeRows(forbiddenAdjacentTags);
            var groups = new List<List<Row>>();
            var startIndex = 0;
            var counter = 1;
            for (int i = 1; i < rows.Count; i++)
            {
                if (rows[i].Index == rows[i - 1].Index + 1)
                {
                    counter++;
                    continue;
                }

                if (counter >= groupHeight)
                {
                    var group = new List<Row>();
                    for (int j = startIndex; j < startIndex + counter; j++)
                    {
                        group.Add(rows[j]);
                    }    
                    groups.Add(group);
                }
                startIndex = i;
                counter = 1;
            }

            if (rows.Count > 0 && counter >= groupHeight)
            {
                var group = new List<Row>();
                for (int j = startIndex; j < startIndex + counter; j++)
                {
                    group.Add(rows[j]);
                }
                groups.Add(group);
            }

            return groups;
        }

        /// <summary>
        /// Add throws if the target cell already holds an object of the same type. Unlike
        /// CellModel.AddObject, this does not call SetCoords.
        /// </summary>
        public void MoveObject(ObjectModel @object, CellCoords fromCoords, CellCoords toCoords)
        {
            _groundView.MoveObject(@object.GetView<ObjectView>(), fromCoords, toCoords);
            GetCell(fromCoords).Objects.Remove(@object.ObjectType);
            GetCell(toCoords).Objects.Add(@object.ObjectType, @object);            
        }

        public List<CellModel> GetSquareWithoutCenter(CellCoords coords)
        {
            var sqaureCoords = coords.GetAdjacentAndDiagonalCoords();
            var result = new List<CellModel>();
            foreach (var coord in sqaureCoords)
            {
                result.Add(GetCell(coord));
            }

            return result;
        }

        /// <summary>
        /// Returns up to length cells straight below, stopping before the first InvulnerableBlock
        /// or after row 100. Example: row 98 with length 5 gives rows 99 and 100.
        /// </summary>
        public List<CellModel> GetColumnUnder(CellCoords coords, int length)
        {
            var cells = new List<CellModel>();
            for (int i = coords.Row + 1; i <= coords.Row + length && i < 101; i++)
            {
                var cell = GetCell(coords.Column, i);
                if(cell.ContainsObject(ObjectType.InvulnerableBlock))
                    break;
                cells.Add(cell);
            }

            return cells;
        }

        /// <summary>
        /// Sweeps left up to length cells, then right from the leftmost cell reached to
        /// coords.Column + length, then back leftwards to the starting column. Each outward sweep
        /// stops before an InvulnerableBlock or the grid edge. Cells can repeat: column 3, length 2
        /// and no blocks give columns 2, 1, 2, 3, 4, 5, 4, 3.
        /// </summary>
        public List<CellModel> GetCellsForPepper(CellCoords coords, int length)
        {
            var cells = new List<CellModel>();
            var left = coords.Column;

            // left
            for (var column = coords.Column - 1; column >= coords.Column - length && column >= 0; column--)
            {
                var cell = GetCell(column, coords.Row);
                if(cell.ContainsObject(ObjectType.InvulnerableBlock))
                    break;
                left = column;
                cells.Add(cell);
            }

            var right = left;
            // right
            for (var column = left + 1; column <= coords.Column + length && column < 7; column++)
            {
                var cell = GetCell(column, coords.Row);
                if(cell.ContainsObject(ObjectType.InvulnerableBlock))
                    break;
                right = column;
                cells.Add(cell);
            }

            for (var column = right - 1; column >= coords.Column; column--)
            {
                var cell = GetCell(column, coords.Row);
                cells.Add(cell);
            }

            return cells;
        }

        public CellModel GetCell(CellCoords coords)
        {
            return GetCell(coords.Column, coords.Row);
        }

        public CellModel GetCell(int column, int row)
        {
            return Cells[column, row];
        }

    }
}
