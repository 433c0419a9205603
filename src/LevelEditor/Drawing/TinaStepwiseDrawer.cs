/*
 * Raises a cell's Tina level by one per left click and lowers it by one per right click, within 1
 * to 3. A missing Tina acts as level 0, so the first left click adds level 1 and a right click at
 * level 1 removes the item.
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

    public class TinaStepwiseDrawer : BaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords,
            EdgeType edgeType, Cell cell, Tool tool)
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
            if (cell.IsHole()) return;
            
            if (!cell.ContainsItemType(ItemId.Tina))
            {
                var item = new ItemModel(ItemId.Tina, new ItemModel.Param("Level", 1));
                cell.AddItem(item);
                _isUserChangedField = true;
            }
            else
            {
                var exist = cell.GetItem(ItemId.Tina);
                var level = exist.ItemModel["Level"].ToInt();
                
                // Level 3 is the cap: a click there returns without replacing the item or setting
                // the flag.
                if (level >= 3)
                    return;
                
                // The old item is removed before the new one is added, so the cell keeps a single
                // Tina; e.g. level 2 becomes 3.
                cell.RemoveItem(ItemId.Tina);
                
                level++;

                var item = new ItemModel(ItemId.Tina, new ItemModel.Param("Level", level));
                cell.AddItem(item);
                _isUserChangedField = true;
            }
        }

        private void Right(Cell cell)
        {
            // Unlike a left click, this path does not check for holes.
            if (!cell.ContainsItemType(ItemId.Tina)) return;
            var exist = cell.GetItem(ItemId.Tina);
            var level = exist.ItemModel["Level"].ToInt();
            cell.RemoveItem(ItemId.Tina);
            level--;
            _isUserChangedField = true;
            // Level 1 drops to 0 and the item stays removed; level 3 becomes 2.
            if (level > 0)
            {
                var item = new ItemModel(ItemId.Tina, new ItemModel.Param("Level", level));
                cell.AddItem(item);
            }
        }
    }
}
