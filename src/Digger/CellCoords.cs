/*
 * Grid position of a cell, held as a mutable value with a public Row and Column. The == and !=
 * operators compare both fields.
 */
using System;

namespace Digger
{
	public struct CellCoords
	{
		public int Row;
		public int Column;

		/// <summary>
		/// The first argument is the column and the second is the row, so new CellCoords(2, 5)
		/// gives Column 2 and Row 5.
		/// </summary>
		public CellCoords(int i, int j)
		{
			Column = i;
			Row = j;
		}

		/// <summary>
		/// Prints the column first, so that example shows as (2,5).
		/// </summary>
		public override string ToString()
		{
			return string.Format("({0},{1})", Column, Row);
		}

		public static bool operator == (CellCoords coords1, CellCoords coords2)
        {
			return coords1.Column == coords2.Column && coords1.Row == coords2.Row;
        }

		public static bool operator !=(CellCoords coords1, CellCoords coords2)
		{
			return coords1.Column != coords2.Column || coords1.Row != coords2.Row;
		}

		public override bool Equals(object obj)
		{
			return base.Equals(obj);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
