/*
 * Lets repeated left clicks step a parrot through a fixed color cycle. An empty non-hole cell gets
 * a White parrot, and each further click moves that parrot to the next color. Right clicks go to
 * the inherited Right. As in ParrotDrawer, holes are skipped, and columns where the base check
 * finds an edge above are refused with an error message.
 */
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.BaseParts;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
	using ItemColor = global::Scenes.Match3.Items.ItemColor;

	public class ParrotStepwiseDrawer : ParrotBaseDrawer
	{
		public ParrotStepwiseDrawer(FieldArea.IField field) : base (field)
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
			
			if (IsAboveColumnContainsBeam (cell.Coords))
			{
				Messages.MessagesManager.ShowError ("В столбце сверху есть ребро, через которое механика не сможет пройти", 2f);
				return;
			}

			FieldArea.Item item = cell.GetItem (ItemId.Parrot);
			if (item == null)
			{
				cell.AddItem (new ItemModel (ItemId.Parrot, new ItemModel.Param (ItemColor.White)));
			}
			else
			{
				// Blue is the fallback, so a current color outside the cycle becomes Blue.
				ItemColor color = ItemColor.Blue;
				ItemColor currentColor = item.ItemModel["ItemColor"].ToEnum<ItemColor>();

				// The cycle runs White, Orange, Red, Purple, Green, Blue and back to White; for
				// example, a Purple parrot becomes Green.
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
				
				// The parrot is added again with the next color; the change flag is set below in
				// both branches.
				cell.AddItem (new ItemModel (ItemId.Parrot, new ItemModel.Param (color)));
			}

			_isUserChangedField = true;
		}
	} 
}
