/*
 * Shared right click for cat drawers: if the cell holds a cat, removes it and marks the field
 * changed; otherwise nothing happens.
 */
using LevelEditor.FieldArea;
using Match3.Models.Seasons.Levels.Rows.Cells;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using DrareRen.Match3;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using LevelEditor.Messages;
using Game.Objects;

namespace LevelEditor.Drawing
{
	public abstract class CatBaseDrawer : BaseDrawer
	{
        protected void Right(Cell cell)
        {
            Item catItem = cell.GetItem(ItemId.Cat);
            if(catItem == null)
            {
                return;
            }
                
            cell.RemoveItem(ItemId.Cat, false, true);
            _isUserChangedField = true;
        }
    }
}
