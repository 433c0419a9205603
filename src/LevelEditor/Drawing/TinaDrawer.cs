/*
 * Sets a Tina item at the level given by the tool's subtype with the left button and removes it
 * with the right button. Holes are skipped only on the left click.
 */
namespace LevelEditor.Drawing
{
    using LevelEditor.FieldArea;
    using LevelEditor.HotKeys;
    using LevelEditor.Tools;
    using Match3.Models.Seasons.Levels.Rows.Cells.Items;
    using DrareRen.Match3;
    using Scenes.Match3.Fields;
    using Scenes.Match3.Items;
    using Utils.Extensions;

    public class TinaDrawer : BaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords,
            EdgeType edgeType, Cell cell, Tool tool)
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
            if (cell.IsHole()) return;

            var exist = cell.GetItem(ItemId.Tina);
            // The subtype is read as an integer level, e.g. subtype 2 places a level 2 Tina.
            var levelSub = tool.SubType.ToInt();
            
            if (exist != null)
            {
                var level = exist.ItemModel["Level"].ToInt();
                
                // Clicking with the same level leaves the cell and the change flag untouched; any
                // other level replaces the old item.
                if (level == levelSub)
                    return;

                cell.RemoveItem(ItemId.Tina);
            }

            var item = new ItemModel(ItemId.Tina, new ItemModel.Param("Level", levelSub));
            cell.AddItem(item);
            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            var exist = cell.GetItem(ItemId.Tina);
            
            // A cell without Tina leaves the flag unset.
            if (exist == null)
                return;
            
            cell.RemoveItem(ItemId.Tina);
            _isUserChangedField = true;
        }
    }
}
