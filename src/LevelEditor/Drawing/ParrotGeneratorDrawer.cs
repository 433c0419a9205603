/*
 * Places and removes parrot generators, with each placement confirmed through a settings window.
 * Left ignores Enter actions, holes, cells that already hold a generator, and columns with a Top
 * edge at or above the cell. Otherwise it opens the ParrotGenerationSettings window with the cell
 * coords and a callback. Only on confirmation does the callback add the generator, set the change
 * flag and fire CheckFieldChangingSignal, so listeners learn of an edit made from the window
 * rather than from the click itself.
 */
using Match3.Models.Seasons.Levels.Rows;
using Match3.Models.Seasons.Levels.Rows.Cells.Items;
using Scenes.Match3.Fields;
using Scenes.Match3.Items;
using Scenes.Match3.Match;
using DrareRen.Match3;
using UnityEngine;
using Zenject;
using Random = UnityEngine.Random;

namespace LevelEditor.Drawing
{
	public class ParrotGeneratorDrawer : BaseDrawer
	{
		private readonly Windows.WindowsManager _windowsManager;
		private readonly CheckFieldChangingSignal _checkFieldChangingTrigger;
		private readonly FieldArea.IField _field;

		public ParrotGeneratorDrawer (Windows.WindowsManager windowsManager, CheckFieldChangingSignal checkFieldChangingTrigger, FieldArea.IField field)
		{
			_windowsManager = windowsManager;
			_checkFieldChangingTrigger = checkFieldChangingTrigger;
			_field = field;
		} 

		public override bool Draw (MouseButtonType mouseButtonType, MouseActionType mouseActionType, Coords coords, 
			EdgeType edgeType, FieldArea.Cell cell, Tools.Tool tool)
		{
			switch (mouseButtonType) {
			case MouseButtonType.Left:
				Left (cell, coords, mouseActionType);
				break;
			
			case MouseButtonType.Right:
				Right (cell);
				break;
			}

			return _isUserChangedField;
		}

		void Left (FieldArea.Cell cell, Coords coords, MouseActionType mouseActionType)
		{
			// Enter actions never open the settings window; only the other mouse action types
			// reach the checks below.
			if (mouseActionType == MouseActionType.Enter)
			{
				return;
			}

			if (cell.IsHole ())
			{
				return;
			}

			if (IsAboveColumnContainsBeam (cell.Coords))
			{
				Messages.MessagesManager.ShowError ("В столбце сверху есть ребро, через которое механика не сможет пройти", 2f);
				return;
			}

			FieldArea.Item parrotGenerator = cell.GetItem (ItemId.ParrotGenerator);
			if (parrotGenerator != null)
			{
				return;
			}


			// Runs with the window's answer. A false answer leaves the cell as it was and fires
			// nothing.
			System.Action<bool> action = isConfirmed =>
			{
				if (!isConfirmed)
				{
					return;
				}
				
				cell.AddItem (new ItemModel (ItemId.ParrotGenerator));
				_isUserChangedField = true;
				_checkFieldChangingTrigger.Fire ();
			};
			
			_windowsManager.OpenWindow (Windows.WindowType.ParrotGenerationSettings, new Windows.GenerationSettingsWindowParams (coords, action));
		} 
		
		/// <summary>
		/// Removes a generator if the cell has one; cells without a generator are left alone and
		/// the flag is not set.
		/// </summary>
		void Right (FieldArea.Cell cell)
		{
			if (cell.ContainsItemType (ItemId.ParrotGenerator))
			{
				cell.RemoveItem (ItemId.ParrotGenerator, false, true);

				//remove
				_isUserChangedField = true;
			}
		}
		
		/// <summary>
		/// Walks from the cell's own row up to row 0 in the same column and returns true at the
		/// first cell with a Top edge. For a cell in row 3, rows 3, 2, 1 and 0 are checked, so a
		/// Top edge on the cell itself also blocks placement.
		/// </summary>
		private bool IsAboveColumnContainsBeam(Coords coords)
		{
			int column = coords.Column;
			int row = coords.Row;
			for (int currentRow = row; currentRow >= 0; currentRow--)
			{
				FieldArea.Cell cell = _field.Cells[column, currentRow];
				if (cell.ContainsEdge (EdgeType.Top))
				{
					return true;
				}
			}
			return false;
		}
	} 
}
