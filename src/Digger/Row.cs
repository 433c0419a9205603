/*
 * Pairs one grid row's cells, in column order, with its row index; the indexer takes a column.
 */
using System.Collections.Generic;

namespace Digger
{
    public class Row
    {
        public List<CellModel> Cells;

        public int Index;

        public Row(List<CellModel> cells, int index)
        {
            Cells = cells;
            Index = index;
        }

        public CellModel this[int index] => Cells[index];
    }
}
