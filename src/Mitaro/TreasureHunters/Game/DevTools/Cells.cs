/*
 * Holds a dev-tools grid of cells in columns, gives each cell its grid coordinates on Start, and
 * hands every cell one shared callback.
 */
using UnityEngine;

namespace Mitaro.TreasureHunters.Game.DevTools
{
	public class Cells:MonoBehaviour
	{
		public CellsColumn[] Columns;


		public void SetCallback(System.Action<ItemCoords> callback)
		{
			foreach (var column in Columns)
			{
				foreach (var cell in column.Column)
				{
					cell.SetCallback(callback);
				}
			}
		}


		public void SetActive(bool value)
		{
			gameObject.SetActive(value);
		}


		private void Start()
		{
			for (int i = 0; i < Columns.Length; i++)
			{
				for (int j = 0; j < Columns[i].Column.Length; j++)
				{
					// The position inside the column comes first and the column index second, so
					// Columns[2].Column[0] gets (0, 2).
					Columns[i].Column[j].Coords = new ItemCoords(j, i);
				}
			}
		}

	}
}
