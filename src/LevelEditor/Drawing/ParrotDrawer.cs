/*
 * Places parrots of a tool-chosen color on the editor field. Draw sends left clicks to Left and
 * right clicks to the inherited Right, then returns the shared change flag. Left skips holes and
 * refuses, with an error message, any cell whose column check in the base class finds an edge
 * above it. A click that repeats the parrot's current color changes nothing.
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

	public class ParrotDrawer : ParrotBaseDrawer
	{
		public ParrotDrawer(FieldArea.IField field) : base (field)
		{
			
		} 
		
		/// <summary>
		/// Only the Left and Right buttons act; any other button returns the flag untouched.
		/// </summary>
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
			
			if (IsAboveColumnContainsBeam (cell.Coords))
			{
				Messages.MessagesManager.ShowError ("В столбце сверху есть ребро, через которое механика не сможет пройти", 2f);
				return;
			}

			// SubType is parsed into an ItemColor, which becomes the color of the parrot model
			// added below.
			ItemColor itemColor = tool.SubType.ToEnum<ItemColor> ();
			FieldArea.Item item = cell.GetItem (ItemId.Parrot);
			if (item != null)
			{
				// The model's indexer yields the color as a string, so the chosen enum is compared
				// through ToString; an equal color leaves the cell and the flag as they are.
				if (item.ItemModel["ItemColor"] == itemColor.ToString())
				{
					return;
				}

				cell.AddItem (new ItemModel (ItemId.Parrot, new ItemModel.Param (itemColor)));
			} else
			{
				cell.AddItem (new ItemModel (ItemId.Parrot, new ItemModel.Param (itemColor)));
			}

			_isUserChangedField = true;
		}
	} 
}
