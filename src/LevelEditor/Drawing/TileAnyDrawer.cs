/*
 * Paints Simple tiles of colour Any with the left button and clears cells with the right button.
 * Both actions skip holes.
 */
namespace LevelEditor.Drawing
{
    using Scenes.Match3.Items.Components.Supers;
    using LevelEditor.FieldArea;
    using LevelEditor.Tools;
    using Match3.Models.Seasons.Levels.Rows.Cells.Items;
    using DrareRen.Match3;
    using Scenes.Match3.Fields;
    using Scenes.Match3.Items;
    using System.Collections.Generic;

    public class TileAnyDrawer : BaseDrawer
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

            var item = new ItemModel(ItemId.Tile, new ItemModel.Param(SuperId.Simple), new ItemModel.Param("ItemColor", "Any"));
            
            // An identical tile already present means nothing is added and the change flag stays
            // unset.
            if (cell.ContainsSameItem(item)) return;
            _isUserChangedField = true;
            cell.AddItem(item);
        }

        private void Right(Cell cell)
        {
            if (cell.IsHole()) return;
            
            if (cell.Items.Count > 0)
            {
                _isUserChangedField = true;
                // Every item except plates and treasures is removed; the flag is set whenever the
                // cell had any item before the call.
                cell.ClearItemsExcept(new List<ItemId> {ItemId.Plate, ItemId.Treasure});
            }
        }
    }
}
