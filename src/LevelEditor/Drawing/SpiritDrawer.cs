/*
 * Paints spirits in the tool's color while keeping their move count. A non-hole cell with no
 * spirit gets one with Moves 10. A spirit of another color is added again in the new color with
 * its current Moves, and a click in the same color changes nothing. Right clicks use the removal
 * in SpiritBaseDrawer.
 */
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
	using ItemColor = global::Scenes.Match3.Items.ItemColor;

	public class SpiritDrawer : SpiritBaseDrawer
	{
		public SpiritDrawer () 
		{
			
		} 
		
		public override bool Draw(MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, 
			EdgeType edgeType, FieldArea.Cell cell, Tools.Tool tool)
		{
			switch (mouseButtonType) {
			case MouseButtonType.Left:
				Left (cell, tool);
				break;
			
			case MouseButtonType.Right:
				Right (cell);
				break;
			}
			return _isUserChangedField;
		}

		void Left(FieldArea.Cell cell, Tools.Tool tool)
		{
			if (cell.IsHole ())
			{
				return;
			}

			ItemColor itemColor = tool.SubType.ToEnum<ItemColor> ();
			FieldArea.Item item = cell.GetItem (ItemId.Spirit);
			
			if (item != null)
			{
				// The model yields the color as a string, so the enum is compared through
				// ToString.
				if (item.ItemModel["ItemColor"] == itemColor.ToString())
				{
					return;
				}

				// For example, a Red spirit with 7 moves painted Green becomes a Green spirit with
				// 7 moves.
				int moves = item.ItemModel["Moves"].ToInt ();
				
				cell.AddItem (new ItemModel (ItemId.Spirit, new ItemModel.Param (itemColor), 
					new ItemModel.Param ("Moves", moves)));
			}
			else
			{
				cell.AddItem (new ItemModel (ItemId.Spirit, new ItemModel.Param (itemColor), 
					new ItemModel.Param ("Moves", 10)));
			}


			_isUserChangedField = true;
		}
	} 
}
