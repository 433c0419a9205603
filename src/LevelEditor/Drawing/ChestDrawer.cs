/*
 * Left click sets a chest of the tool's level on a cell, and right click removes the chest; both
 * skip hole cells. The level comes from the tool's sub-type. Writing the level already stored
 * returns early, so Draw only reports edits that differ from what was there.
 */
using LevelEditor.FieldArea;
using LevelEditor.Tools;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
    public class ChestDrawer : BaseDrawer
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
            
            // The sub-type is parsed as an int for the stored Level; for example, a sub-type of 3
            // writes Level 3.
            int currentToolLevel = tool.SubType.ToInt();
            
            Item itemOnCell = cell.GetItem(ItemId.Chest);
            if (itemOnCell == null)
            {
                cell.AddItem(new ItemModel(ItemId.Chest, new ItemModel.Param("Level", currentToolLevel)));
            }
            else
            {
                // The stored level equals the tool's level, so the method returns before the flag
                // is set.
                if (itemOnCell.ItemModel["Level"] == tool.SubType)
                {
                    return;
                }

                // A different level is written through AddItem with the tool's level; for example,
                // Level 1 under a level-3 tool gets Level 3.
                cell.AddItem(new ItemModel(ItemId.Chest, new ItemModel.Param("Level", currentToolLevel)));
            }

            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            if (cell.IsHole())
            {
                return;
            }
            
            // Only a cell that actually holds a chest is edited and flagged; otherwise the right
            // click reports no change.
            if (cell.ContainsItemType(ItemId.Chest))
            {
                cell.RemoveItem(ItemId.Chest, false);
                _isUserChangedField = true;
            }
        }
    }
}
