/*
 * Describes one match: its type, an optional center cell and the cells in it. The short
 * constructor leaves Center null and starts with an empty list.
 */
using System.Collections.Generic;
using Match3.Fields.Cells;


namespace Match3.Matches
{
    public class MatchContainer
    {
        public MatchType MatchType;
        public Cell Center;
        public List<Cell> Cells = new List<Cell>();


        public MatchContainer(MatchType matchType)
        {
            MatchType = matchType;
        }


        public MatchContainer(MatchType matchType, Cell center, List<Cell> cells): this(matchType)
        {
            Center = center;
            Cells = cells;
        }
    }
}
