/*
 * Left click sets a clover of the tool's level on a non-hole cell. Right click removes the clover
 * and adds a Tile item with ItemColor.Any and SuperId.Simple in its place. The level comes from
 * the tool's sub-type, and clicks that would leave the cell as it was return before the change
 * flag is set.
 */
using LevelEditor.FieldArea;
using LevelEditor.Tools;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using DrareRen.Match3;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class CloverDrawer : BaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left:
                    Left(cell, tool);
                    break;
                case MouseButtonType.Right:
                    Right(cell);
                    break;
            }

            return _isUserChangedField;
        }

        private void Left(Cell cell, Tool tool)
        {
            if (cell.IsHole())
            {
                return;
            }
            
            // The sub-type is parsed as an int for the stored Level; for example, a sub-type of 4
            // writes Level 4.
            int currentToolLevel = tool.SubType.ToInt();
            
            Item itemOnCell = cell.GetItem(ItemId.Clover);
            if (itemOnCell == null)
            {
                cell.AddItem(new ItemModel(ItemId.Clover, new ItemModel.Param("Level", currentToolLevel)));
            }
            else
            {
                // The stored level equals the tool's level, so there is nothing to edit and the
                // flag stays as it was.
                if (itemOnCell.ItemModel["Level"] == tool.SubType)
                {
                    return;
                }

                // A different level is written through AddItem with the tool's level; for example,
                // Level 2 under a level-4 tool gets Level 4.
                cell.AddItem(new ItemModel(ItemId.Clover, new ItemModel.Param("Level", currentToolLevel)));
            }

            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            if (cell.IsHole())
            {
                return;
            }
            
            // Only a cell holding a clover is edited. The clover is removed first, then the tile
            // item is added, and only that pair of steps raises the flag.
            if (cell.ContainsItemType(ItemId.Clover))
            {
                cell.RemoveItem(ItemId.Clover, false);
                cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(ItemColor.Any), new ItemModel.Param(SuperId.Simple)));

                _isUserChangedField = true;
            }
        }
    }
}
