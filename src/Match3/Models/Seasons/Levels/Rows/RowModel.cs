/*
 * Holds one grid row as a list of cell models; the indexer reads and replaces cells by position,
 * with the List's own bounds checks.
 */
using System;
using System.Collections.Generic;
using Match3.Models.Seasons.Levels.Rows.Cells;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace Match3.Models.Seasons.Levels.Rows
{
    [Serializable]
    public class RowModel 
    {
        public List<CellModel> Cells = new List<CellModel>();

        public CellModel this[int index]
        {
            get { return Cells[index]; }
            // Can only replace an existing cell and cannot grow the row; an index equal to Count
            // throws.
            set { Cells[index] = value;}
        }
    }
}
