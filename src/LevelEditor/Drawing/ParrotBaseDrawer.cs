/*
 * Base class for the parrot tools. It provides a right-click action that replaces a parrot with a
 * simple tile of any color on non-hole cells. It also provides a column scan that reports whether
 * the given cell, or any cell with a lower row in its column, has a top edge.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using DrareRen.Match3;

namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public abstract class ParrotBaseDrawer : BaseDrawer
    {
        private readonly IField _field;
        protected ParrotBaseDrawer(IField field)
        {
            _field = field;
        }
        protected void Right(Cell cell)
        {
            // Hole cells are skipped before the parrot check.
            if (cell.IsHole()) return;
            if (cell.ContainsItemType(ItemId.Parrot))
            {
                cell.RemoveItem(ItemId.Parrot);
                cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(ItemColor.Any), new ItemModel.Param(SuperId.Simple)));
                _isUserChangedField = true;
            }
        }

        /// <summary>
        /// Walks the same column from the given row down to row 0, including the starting cell, and
        /// stops at the first cell with a Top edge. For example, column 2, row 3 checks rows 3, 2,
        /// 1 and 0, and returns false only if none of them has one.
        /// </summary>
        protected bool IsAboveColumnContainsBeam(Coords coords)
        {
            var column = coords.Column;
            for (var row = coords.Row; row >= 0; row--)
            {
                Cell c = _field.Cells[column, row];
                if (c.ContainsEdge(EdgeType.Top))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
