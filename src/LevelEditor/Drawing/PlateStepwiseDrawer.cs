/*
 * Raises and lowers plate levels one step per click, within the range 1 to 3. Left adds a level-1
 * plate to an empty non-hole cell, or raises an existing plate by one until it reaches 3. Right
 * lowers a plate by one and leaves no plate once the level drops to 0. Each level change removes
 * the plate and adds a new model with the new level.
 */
using Match3.Models.Seasons.Levels.Rows;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using UnityEngine;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
	public class PlateStepwiseDrawer : BaseDrawer
	{
		public PlateStepwiseDrawer () : base ()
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
			if (cell.IsHole())
			{
				return;
			}
			
			if (!cell.ContainsItemType (ItemId.Plate))
			{
				ItemModel itemModel = new ItemModel (ItemId.Plate, new ItemModel.Param ("Level", 1));
			
				cell.AddItem (itemModel);
			
				_isUserChangedField = true;
			} else
			{
				//get current model
				FieldArea.Item item = cell.GetItem (ItemId.Plate);
				int level = item.ItemModel["Level"].ToInt ();

				// Level 3 is the top, so a click on a level-3 plate does nothing and leaves the
				// flag unchanged; a level-2 plate becomes level 3.
				if (level < 3)
				{
					cell.RemoveItem (ItemId.Plate, false, true);

					level++;
						
					ItemModel itemModel = new ItemModel (ItemId.Plate, new ItemModel.Param ("Level", level));
			
					cell.AddItem (itemModel);
			
					_isUserChangedField = true;
				}
			}
		}

		void Right(FieldArea.Cell cell)
		{
			if (!cell.ContainsItemType (ItemId.Plate))
			{
				return;
			}
			
			//get current model
			FieldArea.Item item = cell.GetItem (ItemId.Plate);
			int level = item.ItemModel["Level"].ToInt ();
			
			// The plate is always removed here; it is added back only if the lowered level is
			// still positive.
			cell.RemoveItem (ItemId.Plate, false, true);

			level--;
			
			_isUserChangedField = true;
						
			// For example, level 2 comes back as level 1, while level 1 drops to 0 and leaves the
			// cell without a plate.
			if (level > 0)
			{
				ItemModel itemModel = new ItemModel (ItemId.Plate, new ItemModel.Param ("Level", level));
				cell.AddItem (itemModel);
			}
		}
	} 
}
