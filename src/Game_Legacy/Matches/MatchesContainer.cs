/*
 * Groups cells into matches keyed by an integer id. AddItemToMatch creates a MatchContainer the
 * first time an id is seen, so the match type given then is kept and later types for that id are
 * ignored.
 */
using System.Collections.Generic;
using Game_Legacy.GameField;
using Game.Field;

namespace Game_Legacy.Matches
{
    public class MatchesContainer
    {
        public Dictionary<int, MatchContainer> Matches = new Dictionary<int, MatchContainer>();

        public void AddItemToMatch(int id, MatchType matchType, Cell cell)
        {
            if (!Matches.ContainsKey(id))
                Matches.Add(id, new MatchContainer(matchType));

            var match = Matches[id];
            match.Cells.Add(cell);
        }
        
        public bool IsEmpty()
        {
            return Matches.Count == 0;
        }
    }
}
