/*
 * Clickable grid cell that reports its own coordinates, set by Cells on Start, to a callback when
 * the mouse is released over it.
 */
using UnityEngine;

namespace DevTools.Game
{
	public class Cell : MonoBehaviour
	{
		#region Inspector Variables

		public global::Game.ItemCoords Coords;

		#endregion
		
		
		System.Action<global::Game.ItemCoords> _callback;


		#region Public

		public void SetCallback(System.Action<global::Game.ItemCoords> callback)
		{
			_callback = callback;
		}
		#endregion


		#region Unity Events

		private void OnMouseUp()
		{
			_callback(Coords);
		}

		#endregion
	}
}
