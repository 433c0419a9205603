/*
 * Maps each cell tag to a Unity colour for display. Tutorial, LastRow and FirstRow all share
 * yellow. Any tag not listed falls to the default branch and gets white, the same as Free.
 */
using UnityEngine;

namespace Digger
{
    public static class CellTagExtensions
    {
        public static Color GetColor(this CellTag tag)
        {
            switch (tag)
            {
                case CellTag.Free:
                    return Color.white;
                case CellTag.Room:
                    return Color.blue;
                case CellTag.Tutorial:
                case CellTag.LastRow:
                case CellTag.FirstRow:
                    return Color.yellow;
                case CellTag.BoostersPattern:
                    return Color.red;
                case CellTag.Wall:
                    return Color.cyan;
                case CellTag.Tunnel:
                    return Color.green;
                // The fallback makes a new tag show as white rather than throw, so it looks like a
                // Free cell until a case is added for it.
                default:
                    return Color.white;
            }
        }
    }
}
