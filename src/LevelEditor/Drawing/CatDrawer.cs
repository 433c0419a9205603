/*
 * Left click puts a cat of the tool's chosen type on the cell, and right click goes to the
 * inherited Right handler. Draw returns whatever change flag either handler left behind.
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
    using CatType = global::DrareRen.Match3.CatType;

    public class CatDrawer : CatBaseDrawer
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
            // The tool's sub-type is read as the CatType to place.
            CatType catType = tool.SubType.ToEnum<CatType>();
            Item itemOnCell = cell.GetItem(ItemId.Cat);

            // A cat of the same type already on the cell means there is nothing to edit, so the
            // method returns before the flag is raised and this cell reports no change.
            if (itemOnCell != null && itemOnCell.ItemModel["CatType"].ToEnum<CatType>() == catType)
            {
                return;
            }

            // With no cat, or a cat of another type, a new cat model with the chosen type is added
            // and the field counts as changed.
            cell.AddItem(new ItemModel(ItemId.Cat, new ItemModel.Param(catType)));
            _isUserChangedField = true;
        }
    }
}
