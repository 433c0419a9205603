/*
 * Developer cell grid built from columns: it gives every cell the same click callback and numbers
 * each cell on Start.
 */
using System;
using UnityEngine;

namespace DevTools.Game
{
	public class Cells : MonoBehaviour
	{
		#region Inspector Variables

		public CellsColumn[] Columns;

		#endregion
		
		
		public void SetCallback(Action<global::Game.ItemCoords> callback)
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

		#region Unity Events

		private void Start()
		{
			for (int i = 0; i < Columns.Length; i++)
			{
				for (int j = 0; j < Columns[i].Column.Length; j++)
				{
					// Cell j of column i gets ItemCoords(j, i), so the third cell of the second
					// column becomes (2, 1).
					Columns[i].Column[j].Coords = new global::Game.ItemCoords(j, i);
				}
			}
		}

		#endregion
	}
}
