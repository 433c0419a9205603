/*
 * Groups combination infos by type. The list for a type is created when the first info of that
 * type is added.
 */
using System.Collections.Generic;

namespace Game.Combinations
{
    public class CombinationsContainer
    {
        public Dictionary<CombinationType, List<CombinationInfo>> Combinations = new Dictionary<CombinationType, List<CombinationInfo>>();

        public void AddCombinationInfo(CombinationType type, CombinationInfo info)
        {
            // A type gets its list only when it is first added, so a key is never present with an
            // empty list through this method.
            if (!Combinations.ContainsKey(type))
            {
                Combinations.Add(type, new List<CombinationInfo>());
            }

            Combinations[type].Add(info);
        }

        /// <summary>
        /// Counts types, not infos. Because Combinations is public, entries changed from outside
        /// affect this result.
        /// </summary>
        public bool IsEmpty()
        {
            return Combinations.Count == 0;
        }
    }
}
