/*
 * Immutable column/row pair identifying a board cell, with value equality operators over both
 * components.
 */
using System;

namespace Scenes.Match3.Fields
{
    [Serializable]
    public struct Coords
    {
        public readonly int Column;
        public readonly int Row;

        /// <summary>
        /// The column comes first, matching ToString: new Coords(3, 5) prints as "3,5".
        /// </summary>
        public Coords(int column, int row)
        {
            Column = column;
            Row = row;
        }

        public override string ToString()
        {
            return string.Format("{0},{1}", Column, Row);
        }

        /// <summary>
        /// Two coordinates are equal only when both Column and Row match; != is the exact negation.
        /// </summary>
        public static bool operator ==(Coords coords1, Coords coords2)
        {
            return coords1.Column == coords2.Column && coords1.Row == coords2.Row;
        }

        public static bool operator !=(Coords coords1, Coords coords2)
        {
            return coords1.Column != coords2.Column || coords1.Row != coords2.Row;
        }
    }
}
