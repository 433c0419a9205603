/*
 * Sets plates to the level named by the tool and removes them with the right button. Left skips
 * holes and does nothing when the plate already has the chosen level. Otherwise it removes any
 * existing plate before adding one at the new level. Right removes a plate wherever one exists,
 * with no hole check.
 */
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using Match3.Models.Seasons.Levels.Rows;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Utils.Extensions;

namespace LevelEditor.Drawing
{
	public class PlateDrawer : BaseDrawer
	{
		public PlateDrawer ()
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

			FieldArea.Item item = cell.GetItem (ItemId.Plate);
			// SubType is read as an integer level; for example, a subtype of 2 gives a level-2
			// plate.
			int level = tool.SubType.ToInt ();
			if (item != null)
			{
				if (item.ItemModel["Level"].ToInt () == level) //same click
				{
					return;
				}

				
				// The old plate is removed before the new one is added, so the add starts from a
				// cell without a plate.
				cell.RemoveItem (ItemId.Plate, false, true);
			}

			ItemModel itemModel = new ItemModel (ItemId.Plate, new ItemModel.Param ("Level", level));
			
			cell.AddItem (itemModel);
			
			_isUserChangedField = true;
		}

		void Right(FieldArea.Cell cell)
		{
			FieldArea.Item item = cell.GetItem (ItemId.Plate);
			if (item != null)
			{
				cell.RemoveItem (ItemId.Plate, false, true);
				_isUserChangedField = true;
			}
		}
	} 
}
