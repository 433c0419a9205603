/*
 * Left click puts the down-item type chosen on the tool onto a non-hole cell. Right click uses the
 * base class's removal, which adds a tile. Draw returns the change flag either step leaves.
 */
using LevelEditor.FieldArea;
using LevelEditor.Tools;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;

namespace LevelEditor.Drawing
{
    public class DownItemDrawer : DownItemBaseDrawer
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
            
            Item itemOnCell = cell.GetItem(ItemId.DownItem);
            if (itemOnCell != null)
            {
                // The same type is already on the cell, so there is no edit, and the method
                // returns before the flag is set.
                if (itemOnCell.ItemModel["DownItemType"] == tool.SubType)
                {
                    return;
                }
                
                // A down item of another type is removed first, then the tool's type is added
                // below.
                cell.RemoveItem(ItemId.DownItem, false);
            }

            // The tool's sub-type is stored directly as the DownItemType parameter.
            cell.AddItem(new ItemModel(ItemId.DownItem, new ItemModel.Param("DownItemType", tool.SubType)));
            _isUserChangedField = true;
        }
    }
}
