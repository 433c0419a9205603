/*
 * Groups cells into matches keyed by an integer id, creating a match the first time an id appears.
 * Later cells added under that id keep the match's original type.
 */
using System.Collections.Generic;
using Match3.Fields.Cells;

namespace Match3.Matches
{
    public class MatchesContainer
    {
        public readonly Dictionary<int, MatchContainer> Matches = new Dictionary<int, MatchContainer>();


        public void AddItemToMatch(int id, MatchType matchType, Cell cell)
        {
            if (!Matches.ContainsKey(id))
            {
                // The match type is taken only here, so a different type passed with an existing
                // id is ignored.
                Matches.Add(id, new MatchContainer(matchType));
            }

            Matches[id].Cells.Add(cell);
        }

        public bool IsEmpty()
        {
            return Matches.Count == 0;
        }
    }

}
