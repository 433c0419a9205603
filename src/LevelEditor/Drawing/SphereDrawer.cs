/*
 * Places spheres with the left button and turns them back into plain tiles with the right. Left
 * adds a sphere only when the cell has none, with no hole check. Right removes the sphere and adds
 * a Tile model with SuperId.Simple and ItemColor.Any in its place, setting the flag only when a
 * sphere was removed.
 */
using Match3.Models.Seasons.Levels.Rows;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Items.Components.Supers;
using Scenes.Match3.Items.Components.WholeColor;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
	using ItemColor = global::Scenes.Match3.Items.ItemColor;

	public class SphereDrawer : BaseDrawer
	{
		public SphereDrawer()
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
			FieldArea.Item item = cell.GetItem (ItemId.Sphere);
			if (item != null)
			{
				return;
			}
			
			// Every sphere placed here gets Index 1; this drawer never sets another value.
			cell.AddItem (new ItemModel (ItemId.Sphere, new ItemModel.Param ("Index", 1)));
			
			_isUserChangedField = true;
		}

		void Right(FieldArea.Cell cell)
		{
			FieldArea.Item item = cell.GetItem (ItemId.Sphere);
			if (item == null)
			{
				return;
			}
			
			cell.RemoveItem (ItemId.Sphere, false, true);

			ItemModel model = new ItemModel (ItemId.Tile, new ItemModel.Param (SuperId.Simple), new ItemModel.Param (ItemColor.Any));
			cell.AddItem (model);
			
			_isUserChangedField = true;
		}
	} 
}
