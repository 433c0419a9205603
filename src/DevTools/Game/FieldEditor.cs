/*
 * Editor panel which, when shown, hides the items editor's selected-item panel and cell grid;
 * hiding it only runs the base behaviour.
 */
using Game;
using UnityEngine;

namespace DevTools.Game
{
	public class FieldEditor : DevToolsEditor
	{
		#region Inspector Variables

		[SerializeField] private ItemsEditor _cellsEditor;

		#endregion


		#region Public

		public override void Show(bool value)
		{
			base.Show(value);

			if (value)
			{
				_cellsEditor.SelectedItemPanel.Show(false);
				_cellsEditor.Cells.SetActive(false);
			}
		}

		#endregion
	}
}
