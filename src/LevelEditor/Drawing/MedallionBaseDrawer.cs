/*
 * Provides the right-click behaviour shared by the medallion tools. When the cell holds a
 * medallion, it adds a simple tile of any color and flags the field as changed.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Items.Main.Medallions;
using DrareRen.Match3;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public abstract class MedallionBaseDrawer : BaseDrawer
    {
        protected void Right(Cell cell)
        {
            // Cells without a medallion are left alone, and the flag is not set.
            if (cell.ContainsItemType(ItemId.Medallion))
            {
                cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(ItemColor.Any), new ItemModel.Param(SuperId.Simple)));
                _isUserChangedField = true;
            }
        }
    }
}
