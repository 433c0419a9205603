/*
 * Implements the mark tool, which toggles a "Mark" param on a cell's tile. A left click adds a
 * marked simple tile that keeps the old tile's color. A right click on a marked tile adds an
 * unmarked tile that copies the stored ItemColor and SuperType. The flag is set only when a tile
 * model is added.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using DrareRen.Match3;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public class MarkDrawer : BaseDrawer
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
            Item item = cell.GetItem(ItemId.Tile);
            // When the cell has no tile, the marked tile gets color Any.
            ItemColor itemColor = ItemColor.Any;
            if (item != null)
            {
                // A tile that is already marked is left unchanged, so no change is reported.
                if(item.ItemModel.ContainsParam("Mark") && item.ItemModel["Mark"].ToBool()) return;
                itemColor = item.ItemModel["ItemColor"].ToEnum<ItemColor>();
            }
            // The new tile is always built with super Simple, whatever super the old tile had.
            // true.ToString() stores the string "True" in the Mark param.
            var model = new ItemModel(ItemId.Tile, new ItemModel.Param(itemColor), new ItemModel.Param(SuperId.Simple), new ItemModel.Param("Mark", true.ToString()));
            cell.AddItem(model);
            _isUserChangedField = true;
        }

        private void Right(Cell cell)
        {
            Item item = cell.GetItem(ItemId.Tile);
            // Cells without a tile are ignored on right click.
            if (item == null) return;
            if (item.ItemModel.ContainsParam("Mark") && item.ItemModel["Mark"].ToBool())
            {
                // The replacement copies the raw ItemColor and SuperType strings and leaves out
                // the Mark param.
                var model = new ItemModel(ItemId.Tile, new ItemModel.Param("ItemColor", item.ItemModel["ItemColor"]), new ItemModel.Param("SuperType", item.ItemModel["SuperType"]));
                cell.AddItem(model);
                _isUserChangedField = true;
            }
        }
    }
}
