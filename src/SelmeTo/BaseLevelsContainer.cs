/*
 * Maps season ids to completed-level data, read from and written to a levels_complete JSON object
 * whose keys are the season ids as strings.
 */
using System.Collections.Generic;
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class BaseLevelsContainer
    {
        private const string LEVELS_COMPLETE_KEY = "levels_complete";
        public readonly Dictionary<int, Season> LevelsComplete = new Dictionary<int, Season>();

        public virtual void ReadFromJson(JSON jsonObject)
        {
            var seasonsContainer = jsonObject.ToJSON(LEVELS_COMPLETE_KEY);
            foreach (var pair in seasonsContainer.fields)
            {
                int seasonId;
                // Keys that are not integers, such as "abc", are skipped, and a key of "3" becomes
                // season 3.
                if(int.TryParse(pair.Key, out seasonId))
                {
                    var season = new Season();
                    season.ReadFromJson((JSON)pair.Value);
                    LevelsComplete.Add(seasonId, season);
                }
            }
        }

        public virtual JSON ToJsonObject()
        {
            var result = new JSON();
            var levelsComplete = new JSON();
            foreach (var pair in LevelsComplete)
            {
                // Season ids are written back as decimal strings, so a season read from key "3" is
                // written as "3" again.
                levelsComplete.fields.Add(pair.Key.ToString(), pair.Value.ToJsonObject());
            }
            result.fields.Add(LEVELS_COMPLETE_KEY, levelsComplete);
            return result;
        }
    }
}
