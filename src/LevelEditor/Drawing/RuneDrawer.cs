/*
 * Adds a rune with the left button and turns it back into a plain tile with the right. Left adds a
 * rune only when the cell has none, with no hole check. Right removes the rune and puts in a Tile
 * model with SuperId.Simple and ItemColor.Any. The change flag is set only when a rune was
 * actually added or removed.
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

	public class RuneDrawer : BaseDrawer
	{
		public RuneDrawer ()
		{
			
		} 
		
		public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, 
			EdgeType edgeType, FieldArea.Cell cell, Tools.Tool tool)
		{
			switch (mouseButtonType) {
			case MouseButtonType.Left:
				Left (cell);
				break;
			
			case MouseButtonType.Right:
				Right (cell);
				break;
			}
			return _isUserChangedField;
		}

		void Left(FieldArea.Cell cell)
		{
			FieldArea.Item item = cell.GetItem (ItemId.Rune);
			if (item != null)
			{
				return;
			}
			
			cell.AddItem (new ItemModel (ItemId.Rune));
			
			_isUserChangedField = true;
		}

		void Right(FieldArea.Cell cell)
		{
			FieldArea.Item item = cell.GetItem (ItemId.Rune);
			if (item == null)
			{
				return;
			}
			
			cell.RemoveItem (ItemId.Rune, false, true);

			// The replacement is a simple tile with no fixed color, so the cell is not left empty
			// after the rune goes.
			ItemModel model = new ItemModel (ItemId.Tile, new ItemModel.Param (SuperId.Simple), new ItemModel.Param (ItemColor.Any));
			cell.AddItem (model);
			
			_isUserChangedField = true;
		}
	} 
}
