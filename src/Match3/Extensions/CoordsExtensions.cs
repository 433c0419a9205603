/*
 * Helpers for Coords: one maps a grid coordinate to a world position through ItemsPositions, and
 * two test whether two cells share a side.
 */
using Match3.Items;
using Scenes.Match3.Fields;
using UnityEngine;

namespace Match3.Extensions
{
    public static class CoordsExtensions
    {
        public static Vector3 GetPosition(this Coords coords)
        {
            return ItemsPositions.GetPosition(coords);
        }

        /// <summary>
        /// True only for side neighbours: Column 2, Row 3 against Column 2, Row 4 is true, while a
        /// diagonal Column 3, Row 4 or the same cell is false.
        /// </summary>
        public static bool IsNearby(this Coords coords, Coords coordsForComparsion)
        {
            return coords.Column == coordsForComparsion.Column && Mathf.Abs(coords.Row - coordsForComparsion.Row) == 1
                   || coords.Row == coordsForComparsion.Row && Mathf.Abs(coords.Column - coordsForComparsion.Column) == 1;
        }

        /// <summary>
        /// i is compared with Column and j with Row.
        /// </summary>
        public static bool IsNearby(this Coords coords, int i, int j)
        {
            return coords.Column == i && Mathf.Abs(coords.Row - j) == 1
                   || coords.Row == j && Mathf.Abs(coords.Column - i) == 1;
        }
    }
}
