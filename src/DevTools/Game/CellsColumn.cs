/*
 * Inspector-filled list of the cells that make up one grid column.
 */
using UnityEngine;

namespace DevTools.Game
{
	public class CellsColumn : MonoBehaviour
	{
		#region Inspector Variables

		public Cell[] Column;

		#endregion
	}
}
