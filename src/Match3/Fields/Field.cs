using System;
using System.Collections.Generic;
using Match3.Fields.Cells;
using Match3.Items;
using Match3.Items.Generators;
using Match3.Items.Pool;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using UnityEngine;
using Zenject;

namespace Match3.Fields
{
    /// <summary>
    /// The level's grid of cells, Cells[column, row], built from the level's size when the scene
    /// starts; the lookups the field logic asks for (lines, rhombus, walls between cells, items
    /// and generators of a kind) and the creation of new items.
    /// </summary>
    public class Field : IInitializable
    {
        private const float CELL_SIZE = 0.7f;

        private readonly Match3Params _match3Params;
        private readonly CellsFactory _cellsFactory;
        private readonly ItemsPool _itemsPool;

        public Field(Match3Params match3Params, CellsFactory cellsFactory, ItemsPool itemsPool)
        {
            _match3Params = match3Params;
            _cellsFactory = cellsFactory;
            _itemsPool = itemsPool;
        }

        public Cell[,] Cells { get; private set; }

        public int ColumnsCount
        {
            get { return Cells.GetLength(0); }
        }

        public int RowsCount
        {
            get { return Cells.GetLength(1); }
        }

        /// <summary>
        /// Row 0 is the top row; the grid is centred on the field's origin.
        /// </summary>
        public void Initialize()
        {
            var columns = _match3Params.LevelModel.ColumnsCount;
            var rows = _match3Params.LevelModel.RowsCount;
            Cells = new Cell[columns, rows];

            for (var column = 0; column < columns; column++)
            {
                for (var row = 0; row < rows; row++)
                {
                    var cell = _cellsFactory.Create();
                    cell.transform.position = new Vector3((column - (columns - 1) / 2f) * CELL_SIZE,
                        ((rows - 1) / 2f - row) * CELL_SIZE, 0f);
                    cell.Initialize(new Coords(column, row));
                    Cells[column, row] = cell;
                }
            }
        }

        public Cell GetCell(int column, int row)
        {
            return Cells[column, row];
        }

        public Cell GetCell(Coords coords)
        {
            return GetCell(coords.Column, coords.Row);
        }

        public CreateItemObject CreateItem(ItemId itemId)
        {
            return new CreateItemObject(this, _itemsPool.Get(itemId));
        }

        /// <summary>
        /// The main items of the given id, in column order.
        /// </summary>
        public List<T> GetAllMainItems<T>(ItemId itemId) where T : class, IItem
        {
            var result = new List<T>();
            foreach (var cell in Cells)
                if (cell.Item != null && cell.Item.ItemId == itemId)
                    result.Add(cell.Item as T);

            return result;
        }

        public List<T> GetAllGenerators<T>(GeneratorId generatorId) where T : Generator
        {
            var result = new List<T>();
            foreach (var cell in Cells)
                if (cell.Generator != null && cell.Generator.GeneratorId == generatorId)
                    result.Add(cell.Generator as T);

            return result;
        }

        /// <summary>
        /// True only when every cell above the item in its column (lower rows) is a hole or holds a
        /// static item; an item on row 0 is always on top.
        /// </summary>
        public bool IsOnTop(IItem item)
        {
            for (var row = item.Coords.Row - 1; row >= 0; row--)
            {
                var cell = GetCell(item.Coords.Column, row);
                if (!cell.IsHole() && !cell.ContainsStaticItem())
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Exchanges the main items of two cells; each item takes the other's coords.
        /// </summary>
        public void SwapItems(Coords first, Coords second)
        {
            var firstCell = GetCell(first);
            var secondCell = GetCell(second);

            var firstItem = firstCell.Item;
            firstCell.Item = secondCell.Item;
            secondCell.Item = firstItem;

            if (firstCell.Item != null)
                firstCell.Item.Coords = first;
            if (secondCell.Item != null)
                secondCell.Item.Coords = second;
        }

        public void DamageAllExceptItem(Coords coords, Action<IItem, bool, float> callback = null)
        {
            GetCell(coords).DamageAllExceptItem(callback);
        }

        /// <summary>
        /// The whole column from row 0 down, holes left out.
        /// </summary>
        public List<Cell> GetColumn(int column)
        {
            var result = new List<Cell>();
            for (var row = 0; row < RowsCount; row++)
                AddCellToResult(column, row, result);

            return result;
        }

        /// <summary>
        /// The whole row from column 0, holes left out.
        /// </summary>
        public List<Cell> GetRow(int row)
        {
            var result = new List<Cell>();
            for (var column = 0; column < ColumnsCount; column++)
                AddCellToResult(column, row, result);

            return result;
        }

        /// <summary>
        /// The 3x3 block around the centre plus the four cells two steps away in a straight line;
        /// cells off the field and holes are left out.
        /// </summary>
        public List<Cell> GetRhombus(Coords center)
        {
            var result = new List<Cell>();

            for (var column = center.Column - 1; column <= center.Column + 1; column++)
                for (var row = center.Row - 1; row <= center.Row + 1; row++)
                    AddCellToResult(column, row, result);

            AddCellToResult(center.Column - 2, center.Row, result);
            AddCellToResult(center.Column + 2, center.Row, result);
            AddCellToResult(center.Column, center.Row - 2, result);
            AddCellToResult(center.Column, center.Row + 2, result);

            return result;
        }

        /// <summary>
        /// Whether walls stand between two neighbouring cells (the eight around); for a diagonal
        /// step, walls that close the corner count. Other pairs have none.
        /// </summary>
        public bool ContainsEdgesBetweenCoords(Coords first, Coords second)
        {
            var firstCell = GetCell(first);
            var secondCell = GetCell(second);
            var columnStep = second.Column - first.Column;
            var rowStep = second.Row - first.Row;

            if (Math.Abs(columnStep) > 1 || Math.Abs(rowStep) > 1 || columnStep == 0 && rowStep == 0)
                return false;

            var horizontal = columnStep > 0 ? EdgeType.Right : EdgeType.Left;
            var vertical = rowStep > 0 ? EdgeType.Bottom : EdgeType.Top;

            if (rowStep == 0)
                return firstCell.ContainsEdge(horizontal);
            if (columnStep == 0)
                return firstCell.ContainsEdge(vertical);

            var horizontalBack = horizontal.GetOppositeEdge();
            var verticalBack = vertical.GetOppositeEdge();
            return firstCell.ContainsEdge(horizontal) && secondCell.ContainsEdge(horizontalBack) ||
                   firstCell.ContainsEdge(horizontal) && firstCell.ContainsEdge(vertical) ||
                   secondCell.ContainsEdge(horizontalBack) && secondCell.ContainsEdge(verticalBack);
        }

        private void AddCellToResult(int column, int row, List<Cell> result)
        {
            if (column < 0 || row < 0 || column >= ColumnsCount || row >= RowsCount)
                return;

            var cell = GetCell(column, row);
            if (!cell.IsHole())
                result.Add(cell);
        }
    }
}
