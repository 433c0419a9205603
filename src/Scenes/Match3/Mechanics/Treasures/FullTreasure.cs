/*
 * Collects the cells covered by one treasure; TreasureMechanic builds one for each set of
 * TreasureCoords.
 */
using System.Collections.Generic;
using Match3.Fields.Cells;

namespace Scenes.Match3.Mechanics.Treasures
{
    public class FullTreasure
    {
        public readonly List<Cell> Cells = new List<Cell>();

        public void AddCell(Cell cell)
        {
            Cells.Add(cell);
        }
    }
}
