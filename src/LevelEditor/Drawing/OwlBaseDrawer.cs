/*
 * Provides the right-click behaviour shared by the owl tools. On a non-hole cell that holds an
 * owl, it removes the owl, adds a simple tile of any color and flags the change.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using DrareRen.Match3;

namespace LevelEditor.Drawing
{
    using ItemColor = global::Scenes.Match3.Items.ItemColor;

    public abstract class OwlBaseDrawer : BaseDrawer
    {
        private readonly IField _field;

        protected OwlBaseDrawer(IField field)
        {
            _field = field;
        }

        protected void Right(Cell cell)
        {
            // Hole cells are skipped before the owl check.
            if (cell.IsHole()) return;
            if (cell.ContainsItemType(ItemId.Owl))
            {
                cell.RemoveItem(ItemId.Owl);
                cell.AddItem(new ItemModel(ItemId.Tile, new ItemModel.Param(ItemColor.Any), new ItemModel.Param(SuperId.Simple)));
                _isUserChangedField = true;
            }
        }
    }
}
