/*
 * Cycles spirit colors one step per left click while keeping the move count. An empty non-hole
 * cell gets a White spirit with Moves 10. An existing spirit is added again with the next color
 * and its current Moves. Right clicks use the removal in SpiritBaseDrawer.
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

	public class SpiritStepwiseDrawer : SpiritBaseDrawer
	{
		public SpiritStepwiseDrawer ()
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
			if (cell.IsHole ())
			{
				return;
			}
			
			FieldArea.Item item = cell.GetItem (ItemId.Spirit);
			if (item == null)
			{
				cell.AddItem (new ItemModel (ItemId.Spirit, new ItemModel.Param (ItemColor.White), 
					new ItemModel.Param ("Moves", 10)));
			}
			else
			{
				int moves = item.ItemModel["Moves"].ToInt ();
				
				// Blue is the fallback for a current color outside the cycle.
				ItemColor color = ItemColor.Blue;
				ItemColor currentColor = item.ItemModel["ItemColor"].ToEnum<ItemColor>();

				// The cycle runs White, Orange, Red, Purple, Green, Blue, then White again; for
				// example, a Green spirit with 4 moves becomes Blue with 4 moves.
				switch (currentColor)
				{
					case ItemColor.White:
						color = ItemColor.Orange;
						break;
					case ItemColor.Orange:
						color = ItemColor.Red;
						break;
					case ItemColor.Red:
						color = ItemColor.Purple;
						break;
					case ItemColor.Purple:
						color = ItemColor.Green;
						break;
					case ItemColor.Green:
						color = ItemColor.Blue;
						break;
					case ItemColor.Blue:
						color = ItemColor.White;
						break;
				}
				
				cell.AddItem (new ItemModel (ItemId.Spirit, new ItemModel.Param (color), new ItemModel.Param ("Moves", moves)));
			}

			_isUserChangedField = true;
		}
	} 
}
