/*
 * Left click steps a cell's cat between two types: an empty cell gets a Silver cat, and each
 * further click swaps Silver for Gold and back again. Right click goes to the inherited Right
 * handler, and Draw returns the change flag that either step leaves.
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

    public class CatStepwiseDrawer : CatBaseDrawer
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
            Item itemOnCell = cell.GetItem(ItemId.Cat);
            if (itemOnCell == null)
            {
                cell.AddItem(new ItemModel(ItemId.Cat, new ItemModel.Param(CatType.Silver)));
            }
            else
            {
                // Only Silver turns into Gold; any other stored type becomes Silver. So repeated
                // clicks go Silver → Gold → Silver.
                CatType catType = itemOnCell.ItemModel["CatType"].ToEnum<CatType>() == CatType.Silver ? CatType.Gold : CatType.Silver;
                // The old cat is removed first, then a fresh model with the swapped type is added.
                cell.RemoveItem(ItemId.Cat, false);
                cell.AddItem(new ItemModel(ItemId.Cat, new ItemModel.Param(catType)));
            }

            // Every left click with this tool counts as a change, because both branches edit the
            // cell.
            _isUserChangedField = true;
        }
    }
}
