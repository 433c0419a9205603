/*
 * Left and right clicks raise and lower a clover's level one step at a time, on non-hole cells
 * only, within the range 1 to 5. Left click on an empty cell adds Level 1. Right click at Level 1
 * removes the clover and adds a Tile item with ItemColor.Any and SuperId.Simple. Clicks that hit
 * the cap or find no clover return before the change flag is set.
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

    public class CloverStepwiseDrawer : BaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, Tool tool)
        {
            switch (mouseButtonType)
            {
                case MouseButtonType.Left:
                    Left(cell);
                    break;
                case MouseButtonType.Right:
                    Right(cell);
                    break;
            }

            return _isUserChangedField;
        }

        private void Left(Cell cell)
        {
            if (cell.IsHole())
            {
                return;
            }
            
            Item itemOnCell = cell.GetItem(ItemId.Clover);
            if (itemOnCell == null)
            {
                cell.AddItem(new ItemModel(ItemId.Clover, new ItemModel.Param("Level", 1)));
            }
            else
            {
                int level = itemOnCell.ItemModel["Level"].ToInt();
                // The cap is 5: each click adds one level up to 5, and a click at Level 5 changes
                // nothing and is not reported.
                if (level < 5)
                {
                    cell.AddItem(new ItemModel(ItemId.Clover, new ItemModel.Param("Level", level + 1)));
                }
                else
                {
                    return;
                }
            }

            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            if (cell.IsHole())
            {
                return;
            }
            
            Item itemOnCell = cell.GetItem(ItemId.Clover);
            
            // A right click on a cell with no clover has nothing to lower and reports no change.
            if (itemOnCell == null)
            {
                return;
            }

            int level = itemOnCell.ItemModel["Level"].ToInt();
            // Level 1 is the floor: stepping down from it removes the clover and puts the tile
            // item in its place. Higher levels drop by one; for example, Level 5 becomes 4.
            if (level == 1)
            {
                cell.RemoveItem(ItemId.Clover, false);
                cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(ItemColor.Any), new ItemModel.Param(SuperId.Simple)));
            }
            else
            {
                cell.AddItem(new ItemModel(ItemId.Clover, new ItemModel.Param("Level", level - 1)));
            }

            _isUserChangedField = true;
        }
    }
}
