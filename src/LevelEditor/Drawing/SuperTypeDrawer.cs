/*
 * Sets or clears the super type of the tile in a cell while keeping the tile's colour. A left
 * click writes the super type named by the tool's subtype, first adding a Simple tile of any
 * colour when the cell has none; a right click turns a non-Simple tile back into Simple. Each
 * change replaces the tile with a new model holding only colour and super type.
 */
namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;
    using Scenes.Match3.Items.Components.Supers;
    using Scenes.Match3.Items.Substrates.Treasures;
    using LevelEditor.FieldArea;
    using LevelEditor.HotKeys;
    using LevelEditor.Tools;
    using Match3.Models.Seasons.Levels.Rows.Cells.Items;
    using DrareRen.Match3;
    using Scenes.Match3.Fields;
    using Scenes.Match3.Items;
    using Utils.Extensions;

    public class SuperTypeDrawer : BaseDrawer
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
            // Holes are skipped, so no tile is ever created in them.
            if (cell.IsHole()) return;

            var item = cell.GetItem(ItemId.Tile);
            if (item == null)
            {
                item = cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(ItemColor.Any),
                    new ItemModel.Param(SuperId.Simple)));
            }

            // Colour is read before removal so the replacement keeps it; other params of the old
            // tile are not carried over.
            var itemColor = item.ItemModel["ItemColor"].ToEnum<ItemColor>();
            cell.RemoveItem(ItemId.Tile);
            cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(itemColor),
                new ItemModel.Param(tool.SubType.ToEnum<SuperId>())));
            
            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            var item = cell.GetItem(ItemId.Tile);
            if (item == null) return;
            
            SuperId type = item.ItemModel["SuperType"].ToEnum<SuperId>();
            // Simple tiles are left alone, so the change flag stays unset.
            if (type == SuperId.Simple)
                return;
            
            var itemColor = item.ItemModel["ItemColor"].ToEnum<ItemColor>();
            cell.RemoveItem(ItemId.Tile);
            cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(itemColor),
                new ItemModel.Param(SuperId.Simple)));
            
            _isUserChangedField = true;
        }
    }
}
