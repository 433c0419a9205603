/*
 * Holds the right-click handling shared by the down-item drawers. Removing a down item adds a Tile
 * item with SuperId.Simple and ItemColor.Any in its place. A cell without a down item is left as
 * it is and not flagged.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;

namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public abstract class DownItemBaseDrawer : BaseDrawer
    {
        /// <summary>
        /// There is no hole check here; the only guard is that the cell holds a down item.
        /// </summary>
        protected void Right(Cell cell)
        {
            Item itemOnCell = cell.GetItem(ItemId.DownItem);
            if (itemOnCell != null)
            {
                cell.RemoveItem(ItemId.DownItem, false);
                cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(SuperId.Simple), new ItemModel.Param(ItemColor.Any)));
                
                _isUserChangedField = true;
            }
        }
    }
}
