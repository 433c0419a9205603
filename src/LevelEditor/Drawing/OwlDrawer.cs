/*
 * Implements the owl tool whose color comes from the tool's SubType. A left click on a non-hole
 * cell places an owl of that color, and a right click uses the shared base behaviour. Nothing is
 * reported when an owl of the chosen color is already there.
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
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class OwlDrawer : OwlBaseDrawer
    {
        public OwlDrawer(IField field) : base(field)
        {
        }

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
            if (cell.IsHole()) return;
            // SubType is parsed as the name of an ItemColor.
            var itemColor = tool.SubType.ToEnum<ItemColor>();
            Item item = cell.GetItem(ItemId.Owl);
            if (item != null)
            {
                // The stored ItemColor string is compared with the enum's name. A match means an
                // owl of this color is already present, so the method returns without setting the
                // flag.
                if (item.ItemModel["ItemColor"] == itemColor.ToString()) return;
                // An owl of a different color gets a new owl model with the chosen color added.
                cell.AddItem(new ItemModel(ItemId.Owl,
                    new ItemModel.Param(itemColor)));
            }
            else
            {
                cell.AddItem(new ItemModel(ItemId.Owl,
                    new ItemModel.Param(itemColor)));
            }

            _isUserChangedField = true;
        }
    }
}
