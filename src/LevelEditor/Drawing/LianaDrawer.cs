/*
 * Implements the liana tool and ignores the mouse action type. A left click adds a liana to a
 * non-hole cell that has none, and a right click removes an existing liana. The changed flag is
 * set only when an item was actually added or removed.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;

namespace LevelEditor.Drawing
{
    public class LianaDrawer : BaseDrawer
    {
        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType,
            Cell cell, Tools.Tool tool)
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
            // Hole cells never receive a liana.
            if (cell.IsHole()) return;
            Item item = cell.GetItem(ItemId.Liana);
            // A cell that already holds a liana is left as it is, so repeated clicks add no second
            // one.
            if (item == null)
            {
                cell.AddItem(new ItemModel(ItemId.Liana));
                _isUserChangedField = true;
            }
        }

        private void Right(Cell cell)
        {
            // Cells without a liana are ignored on right click.
            Item item = cell.GetItem(ItemId.Liana);
            if (item != null)
            {
                cell.RemoveItem(ItemId.Liana);
                _isUserChangedField = true;
            }
        }
    }
}
