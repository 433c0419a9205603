/*
 * Builds the board's visuals by instantiating the Cell prefab 81 times under this object and
 * initialising each cell view against the field.
 */
using Legacy;
using Scenes.Match3.Fields;
using UnityEngine;

namespace Game_Legacy.GameField
{
	public class FieldView : MonoBehaviour
	{
		public CellView[,] Cells = new CellView[9, 9];

		public void Initialize(IField field, LevelType levelType)
		{
			var cellPrefab = Resources.Load("Game/Field/Cell");

			for (var i = 0; i < 9; i++)
			{
				for (var j = 0; j < 9; j++)
				{
					var gameObject = Instantiate(cellPrefab) as GameObject;
					gameObject.transform.parent = transform;
					gameObject.transform.localPosition = new Vector3(j * 0.7f, -i * 0.7f, 10f);

					var cellView = gameObject.GetComponent<CellView>();
					// Views are stored by [row, column], and each row sits 0.7 units below the
					// previous one.
					Cells[i, j] = cellView;

					cellView.Initialize(j, i, field, levelType);
				}
			}
		}
	}
}
