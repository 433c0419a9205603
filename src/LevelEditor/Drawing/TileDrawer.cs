/*
 * Paints tile colour from the tool's subtype with the left button and resets it to Any with the
 * right button. A left click keeps the existing tile's super type and Mark, starting from Simple
 * and unmarked when the cell has no tile.
 */
namespace LevelEditor.Drawing
{
    using Scenes.Match3.Items.Components.Supers;
    using LevelEditor.FieldArea;
    using LevelEditor.HotKeys;
    using LevelEditor.Tools;
    using Match3.Models.Seasons.Levels.Rows.Cells.Items;
    using DrareRen.Match3;
    using Scenes.Match3.Fields;
    using Scenes.Match3.Items;
    using Utils.Extensions;

    public class TileDrawer : BaseDrawer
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
            
            SuperId superId = SuperId.Simple;
            bool marked = false;
            var item = cell.GetItem(ItemId.Tile);
            if (item != null)
            {
                superId = item.ItemModel["SuperType"].ToEnum<SuperId>();
                // Mark counts only when the param exists and reads as true; a missing param means
                // unmarked.
                marked = item.ItemModel.ContainsParam("Mark") && item.ItemModel["Mark"].ToBool();
            }
            var itemModel = new ItemModel(ItemId.Tile, new ItemModel.Param(superId),
                new ItemModel.Param("ItemColor", tool.SubType));
            if (marked)
                itemModel.Params.Add(new ItemModel.Param("Mark", "True"));
            
            // If the cell already holds this exact tile, nothing changes and the flag stays unset.
            if (cell.ContainsSameItem(itemModel)) return;
            _isUserChangedField = true;
            cell.AddItem(itemModel);
        }

        private void Right(Cell cell)
        {
            if (cell.IsHole()) return;
            
            var item = new ItemModel(ItemId.Tile, new ItemModel.Param(SuperId.Simple), new ItemModel.Param("ItemColor", "Any"));
            
            // Only a cell that already has a tile is reset; the reset tile is Simple and carries
            // no Mark, so it also drops any super type.
            if (cell.ContainsSameItem(item) || !cell.ContainsItemType(ItemId.Tile)) return;
            _isUserChangedField = true;
            cell.AddItem(item);
        }
    }
}
