/*
 * Toggles sand on a cell, with left adding it and right removing it. Left skips holes and cells
 * that already have sand, while Right removes sand from any cell holding it. The change flag is
 * set only when sand was actually added or removed.
 */
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using DrareRen.Match3;
using Match3.Models.Seasons.Levels.Rows;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;

namespace LevelEditor.Drawing
{
	public class SandDrawer : BaseDrawer
	{
		public SandDrawer ()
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

			FieldArea.Item item = cell.GetItem (ItemId.Sand);
			
			if (item == null)
			{
				cell.AddItem (new ItemModel (ItemId.Sand));
				
				_isUserChangedField = true;
			}
		}

		void Right(FieldArea.Cell cell)
		{
			FieldArea.Item item = cell.GetItem (ItemId.Sand);
			if (item != null)
			{
				cell.RemoveItem (ItemId.Sand, false, true);
				
				_isUserChangedField = true;
			}
		}
	} 
}
