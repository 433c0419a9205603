using UnityEngine;

namespace Game
{
	[System.Serializable]
	public struct ItemCoords
	{
		public int I;
		public int J;

		public ItemCoords(int i, int j)
		{
			I = i;
			J = j;
		}

		public override string ToString()
		{
			return string.Format("({0},{1})", I, J);
		}

		/// <summary>
		/// Equals and GetHashCode are not overridden, so dictionaries and Contains use the default
		/// struct comparison, not this operator.
		/// </summary>
		public static bool operator == (ItemCoords coords1, ItemCoords coords2)
		{
			return coords1.I == coords2.I && coords1.J == coords2.J;
		}

		public static bool operator != (ItemCoords coords1, ItemCoords coords2)
		{
			return coords1.I != coords2.I || coords1.J != coords2.J;
		}
	}

	public static class ItemCoordsExtensions
	{
        public static Vector3 GetLocalPosition(this ItemCoords coords)
        {
            // Cells are 70 units apart and J grows downward; for example (2,3) gives (140,-210,0).
            return new Vector3(coords.I * 70, coords.J * -70);
        }

        // Возвращает true, если искомый объект стоит вертикально или горизонтально(в одной строке/колонке)
        // и расстояние до него равно 1
        public static bool IsNearby(this ItemCoords coords, ItemCoords coordsForComparsion)
        {
            // Only orthogonal neighbours count; diagonals and the cell itself return false.
            return coords.I == coordsForComparsion.I && Mathf.Abs(coords.J - coordsForComparsion.J) == 1 
            || coords.J == coordsForComparsion.J && Mathf.Abs(coords.I - coordsForComparsion.I) == 1;
        }

        // Возвращает true, если искомый объект стоит вертикально или горизонтально(в одной строке/колонке)
        // и расстояние до него равно 1
		public static bool IsNearby(this ItemCoords coords, int i, int j)
		{
			return coords.I == i && Mathf.Abs(coords.J - j) == 1
				|| coords.J == j && Mathf.Abs(coords.I - i) == 1;
		}
	}
}
