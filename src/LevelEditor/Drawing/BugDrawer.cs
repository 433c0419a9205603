/*
 * Left click places a bug on a non-hole cell unless a bug is already there or a top edge lies
 * above it in the column. Right click on a bug cell adds a simple tile of any color, and cells
 * without a bug are ignored.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using DrareRen.Match3;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using LevelEditor.Messages;
using Game.Objects;
using Scenes.Match3.Items.Components.Supers;

namespace LevelEditor.Drawing
{
	using ItemColor = global::Scenes.Match3.Items.ItemColor;

	public class BugDrawer : BaseDrawer
	{
        private readonly IField _field;

        public BugDrawer(IField field)
        {
            _field = field;
        }

        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, LevelEditor.Tools.Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left: Left(cell); break;
                case MouseButtonType.Right: Right(cell); break;
            }

            return _isUserChangedField;
        }

        private void Left(Cell cell)
        {
            Item bugItem = cell.GetItem(ItemId.Bug);
            if (bugItem != null)
            {   //под курсором панда, ничего не происходит
                return;
            }
            
            if (cell.IsHole())
            {
                return;
            }

            // This is the upward counterpart of the downward check BeamDrawer makes before placing
            // an edge.
            if (IsAboveColumnContainsBeam(cell.Coords))
            {
                MessagesManager.ShowError("В столбце сверху есть ребро, через которое механика не сможет пройти", 2f);
                return;
            }
            
            cell.AddItem(new ItemModel(ItemId.Bug));
            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            Item bugItem = cell.GetItem(ItemId.Bug);
            if (bugItem == null)
            {
                return;
            }

            cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(SuperId.Simple), new ItemModel.Param(ItemColor.Any)));
            _isUserChangedField = true;
        }

        /// <summary>
        /// Walks up the column from the cell itself to row 0 and returns true on any top edge,
        /// including the clicked cell's own. At (2,4), rows 4, 3, 2, 1 and 0 of column 2 are
        /// checked.
        /// </summary>
        private bool IsAboveColumnContainsBeam(Coords coords)
        {
            int column = coords.Column;

            for (int row = coords.Row; row >= 0; row--)
            {
                Cell cell = _field.Cells[column, row];
                if (cell.ContainsEdge(EdgeType.Top))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
