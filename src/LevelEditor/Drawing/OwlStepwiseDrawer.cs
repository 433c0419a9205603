/*
 * Implements an owl tool that steps through colors on each left click of a non-hole cell. An empty
 * cell gets White, then the cycle runs White, Orange, Red, Purple, Green, Blue and back to White.
 * A right click uses the shared base behaviour. Every left click on a non-hole cell sets the
 * changed flag.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class OwlStepwiseDrawer : OwlBaseDrawer
    {
        public OwlStepwiseDrawer(IField field) : base(field)
        {
        }

        public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, EdgeType edgeType, Cell cell, Tools.Tool tool)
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

            Item item = cell.GetItem(ItemId.Owl);
            if (item == null)
            {
                // The first click on a cell without an owl always starts the cycle at White.
                cell.AddItem(new ItemModel(ItemId.Owl, new ItemModel.Param(ItemColor.White)));
            }
            else
            {
                // Blue is the fallback for a stored color that matches none of the cases. For
                // example, Any maps to Blue, and the next click turns it White.
                ItemColor itemColor = ItemColor.Blue;
                // The stored color is parsed and mapped to its successor. For example, Red becomes
                // Purple, and further clicks give Green, Blue and White.
                switch (item.ItemModel["ItemColor"].ToEnum<ItemColor>())
                {
                    case ItemColor.White:
                        itemColor = ItemColor.Orange;
                        break;
                    case ItemColor.Orange:
                        itemColor = ItemColor.Red;
                        break;
                    case ItemColor.Red:
                        itemColor = ItemColor.Purple;
                        break;
                    case ItemColor.Purple:
                        itemColor = ItemColor.Green;
                        break;
                    case ItemColor.Green:
                        itemColor = ItemColor.Blue;
                        break;
                    case ItemColor.Blue:
                        itemColor = ItemColor.White;
                        break;
                }
                // The next color is written by adding a new owl model to the same cell.
                cell.AddItem(new ItemModel(ItemId.Owl, new ItemModel.Param(itemColor)));
            }
            _isUserChangedField = true;
        }
    }
}
