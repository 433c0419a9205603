/*
 * Implements the eraser tool: it ignores the mouse button and action, empties the cell and puts a
 * simple tile of any color back into it.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using DrareRen.Match3;
using UnityEngine;

namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class EraserDrawer : BaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, Tools.Tool tool)
        {
            Eraser(cell);
            // Eraser sets the flag on every call, so this always returns true.
            return _isUserChangedField;
        }

        private void Eraser(Cell cell)
        {
            var model = new ItemModel(ItemId.Tile, new ItemModel.Param(SuperId.Simple), new ItemModel.Param(ItemColor.Any));
            // The cell is cleared before the tile is added, so the tile does not go in on top of
            // the old contents.
            cell.ClearAll();
            cell.AddItem(model);
            _isUserChangedField = true;
        }
    }
}
