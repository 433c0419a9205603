/*
 * Left and right clicks raise and lower a chest's level one step at a time, on non-hole cells
 * only, within the range 1 to 3. Left click on an empty cell adds Level 1, and right click at
 * Level 1 removes the chest. Clicks that hit the cap or find no chest return before the change
 * flag is set.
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
    public class ChestStepwiseDrawer : BaseDrawer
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
            
            Item itemOnCell = cell.GetItem(ItemId.Chest);
            if (itemOnCell == null)
            {
                cell.AddItem(new ItemModel(ItemId.Chest, new ItemModel.Param("Level", 1)));
            }
            else
            {
                int level = itemOnCell.ItemModel["Level"].ToInt();
                // The cap is 3: Level 1 goes to 2, Level 2 goes to 3, and a click at Level 3
                // changes nothing and is not reported.
                if (level < 3)
                {
                    cell.AddItem(new ItemModel(ItemId.Chest, new ItemModel.Param("Level", level + 1)));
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
            
            Item itemOnCell = cell.GetItem(ItemId.Chest);
            
            // A right click on a cell with no chest has nothing to lower and reports no change.
            if (itemOnCell == null)
            {
                return;
            }

            int level = itemOnCell.ItemModel["Level"].ToInt();
            // Level 1 is the floor, so stepping down from it removes the chest; for example, Level
            // 3 drops to 2 and Level 2 drops to 1.
            if (level == 1)
            {
                cell.RemoveItem(ItemId.Chest, false);
            }
            else
            {
                cell.AddItem(new ItemModel(ItemId.Chest, new ItemModel.Param("Level", level - 1)));
            }

            _isUserChangedField = true;
        }
    }
}
