/*
 * Helpers that map grid coordinates to local positions and list neighbouring cells, clipped to the
 * ground bounds. Rows grow downward, so the row becomes a negative Y.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Digger
{
	public static class CellCoordsExtensions
	{
		/// <summary>
		/// X is the column times CELL_SIZE and Y is minus the row times CELL_SIZE, so Column 2, Row
		/// 3 gives (180, -270). Z comes from the object type's offset.
		/// </summary>
		public static Vector3 GetLocalPosition(this CellCoords coords, ObjectType objectType)
		{
			return new Vector3(coords.Column * Constants.CELL_SIZE, -coords.Row * Constants.CELL_SIZE,
				objectType.GetZOffset());
		}

		/// <summary>
		/// Uses the same grid mapping and leaves Z at 0.
		/// </summary>
		public static Vector3 GetLocalPosition(this CellCoords coords)
		{
			return new Vector3(coords.Column * Constants.CELL_SIZE, -coords.Row * Constants.CELL_SIZE, 0);
		}

		/// <summary>
		/// Returns the edge neighbours in the order left, below (row + 1), right, above. Any
		/// neighbour outside the 7 by 101 ground is dropped.
		/// </summary>
		public static List<CellCoords> GetAdjacentCoords(this CellCoords fromCoords)
		{
			var items = new List<CellCoords>
			{
				new CellCoords(fromCoords.Column - 1, fromCoords.Row),
				new CellCoords(fromCoords.Column, fromCoords.Row + 1),
				new CellCoords(fromCoords.Column + 1, fromCoords.Row),
				new CellCoords(fromCoords.Column, fromCoords.Row - 1)
			};

			items.RemoveAll(c => c.Column < 0 || c.Row < 0 || c.Column >= Constants.GROUND_WIDTH || c.Row >= Constants.GROUND_HEIGHT);
			return items;
		}

		/// <summary>
		/// Returns up to eight surrounding cells: the row above first, then the same row, then the
		/// row below, clipped the same way. Corner cell (0,0) keeps only three.
		/// </summary>
		public static  IEnumerable<CellCoords> GetAdjacentAndDiagonalCoords(this CellCoords fromCoords)
		{
			var items = new List<CellCoords>
			{
				new CellCoords(fromCoords.Column - 1, fromCoords.Row - 1),
				new CellCoords(fromCoords.Column, fromCoords.Row - 1),
				new CellCoords(fromCoords.Column + 1, fromCoords.Row - 1),
				new CellCoords(fromCoords.Column - 1, fromCoords.Row),
				new CellCoords(fromCoords.Column + 1, fromCoords.Row),
				new CellCoords(fromCoords.Column - 1, fromCoords.Row + 1),
				new CellCoords(fromCoords.Column, fromCoords.Row + 1),
				new CellCoords(fromCoords.Column + 1, fromCoords.Row + 1)
			};

			items.RemoveAll(c => c.Column < 0 || c.Row < 0 || c.Column >= Constants.GROUND_WIDTH || c.Row >= Constants.GROUND_HEIGHT);
			return items;
		}

		/// <summary>
		/// True only when the two cells share an edge. Diagonal neighbours and the cell itself give
		/// false.
		/// </summary>
		public static bool IsAdjacentCoords(this CellCoords coords, CellCoords otherCoords)
		{
			var adjacentCoords = GetAdjacentCoords(coords);
			return adjacentCoords.Any(c => c == otherCoords);
		}
	}
}
