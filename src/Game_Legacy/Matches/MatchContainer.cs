/*
 * Holds one match: its type, an optional center cell and the cells involved. The one-argument
 * constructor leaves Center null and Cells an empty list for callers to fill.
 */
using System.Collections.Generic;
using Game_Legacy.GameField;
using Game.Field;

namespace Game_Legacy.Matches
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
        
        public MatchContainer (MatchType matchType, Cell center, List<Cell> cells)
        {
            this.MatchType = matchType;
            this.Center = center;
            this.Cells = cells;
        }
    }
}
