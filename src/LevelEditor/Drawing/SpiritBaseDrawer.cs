/*
 * Shared right-click handling for SpiritDrawer and SpiritStepwiseDrawer, which call it from their
 * Draw. Holes are skipped, and a spirit is removed and replaced by a Tile model with ItemColor.Any
 * and SuperId.Simple. The change flag is set only when a spirit was found.
 */
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
	using ItemColor = global::Scenes.Match3.Items.ItemColor;

	public abstract class SpiritBaseDrawer : BaseDrawer
	{
		protected SpiritBaseDrawer ()
		{
			
		} 
		
		protected void Right(FieldArea.Cell cell)
		{
			if (cell.IsHole())
			{
				return;
			}
			
			if (cell.ContainsItemType (ItemId.Spirit))
			{
				cell.RemoveItem (ItemId.Spirit, false, true);

				cell.AddItem (new ItemModel (ItemId.Tile, new ItemModel.Param (ItemColor.Any), new ItemModel.Param (SuperId.Simple)));
				
				_isUserChangedField = true;
			}
		}
	} 
}
