/*
 * Left click cycles a non-hole cell's down item Binoculars → Compass → Flask → Binoculars,
 * starting with Binoculars on an empty cell. Right click uses the base class's removal, which adds
 * a tile in the item's place. Draw returns the resulting change flag.
 */
using LevelEditor.FieldArea;
using LevelEditor.Tools;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Main.DownItems;
using DrareRen.Match3;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
    public class DownItemStepwiseDrawer : DownItemBaseDrawer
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
            
            Item itemOnCell = cell.GetItem(ItemId.DownItem);
            if (itemOnCell == null)
            {
                cell.AddItem(new ItemModel(ItemId.DownItem, new ItemModel.Param(DownItemId.Binoculars)));
            }
            else
            {
                // Each step writes the next type in the cycle; for example, a Compass becomes a
                // Flask. A stored type outside these three matches no case and leaves the cell
                // unchanged, yet still reaches the flag below.
                switch (itemOnCell.ItemModel["DownItemType"].ToEnum<DownItemId>())
                {
                    case DownItemId.Binoculars:
                        cell.AddItem(new ItemModel(ItemId.DownItem, new ItemModel.Param(DownItemId.Compass)));
                        break;
                    case DownItemId.Compass:
                        cell.AddItem(new ItemModel(ItemId.DownItem, new ItemModel.Param(DownItemId.Flask)));
                        break;
                    case DownItemId.Flask:
                        cell.AddItem(new ItemModel(ItemId.DownItem, new ItemModel.Param(DownItemId.Binoculars)));
                        break;
                }
            }

            // This line is reached on every branch, so every left click on a non-hole cell is
            // reported as a change.
            _isUserChangedField = true;
        }
    }
}
