/*
 * Holds per-season progress, with completed levels as Season objects and opened bags as OpenedBag
 * objects, both keyed by season number. ReadFromJson and ToJsonObject use the same layout, so
 * their output can be read back. Each map becomes a JSON object whose keys are the season numbers
 * written as decimal strings.
 */
using System.Collections.Generic;
using UnityEngine;
using JsonObject;

namespace ServerDataModel
{
    public class BaseLevelsContainer
    {
        public Dictionary<int, Season> levels_complete;
        public Dictionary<int, OpenedBag> opened_bags;
        private const string LEVELS_COMPLETE_KEY = "levels_complete";
        private const string OPENED_BAGS_KEY = "opened_bags";

        public BaseLevelsContainer()
        {
            levels_complete = new Dictionary<int, Season>();
            opened_bags = new Dictionary<int, OpenedBag>();
        }

        public virtual void ReadFromJson(JSON jsonObject)
        {
            #region levels
            JSON jsonLevels = jsonObject.ToJSON(LEVELS_COMPLETE_KEY);
            foreach (var iter in jsonLevels.fields)
            {
                int seasonIndex = 0;
                // Keys that are not whole numbers are skipped, so a key "2" fills season 2 while a
                // key "meta" is ignored. The value must be a JSON object, or the cast below
                // throws.
                if (int.TryParse(iter.Key, out seasonIndex))
                {
                    Season newSeason = new Season();
                    newSeason.ReadFromJson((JSON)iter.Value);
                    // Add throws on an existing key, and the dictionaries are not cleared here, so
                    // reading a second JSON into the same instance fails if it repeats a season.
                    levels_complete.Add(seasonIndex, newSeason);
                }
            }
            #endregion
            #region bags
            JSON jsonBags = jsonObject.ToJSON(OPENED_BAGS_KEY);
            foreach (var iter in jsonBags.fields)
            {
                int seasonIndex = 0;
                if (int.TryParse(iter.Key, out seasonIndex))
                {
                    OpenedBag newSeason = new OpenedBag();
                    newSeason.ReadFromJson((JSON)iter.Value);
                    opened_bags.Add(seasonIndex, newSeason);
                }
            }
            #endregion
        }

        public virtual JSON ToJsonObject()
        {
            JSON levelsJsonObject = new JSON();


            JSON jsonLevels = new JSON();
            foreach (var iter in levels_complete)
            {
                jsonLevels.fields.Add(iter.Key.ToString(), iter.Value.ToJsonObject());
            }
            levelsJsonObject.fields.Add(LEVELS_COMPLETE_KEY, jsonLevels);

            JSON jsonBag = new JSON();
            foreach (var iter in opened_bags)
            {
                jsonBag.fields.Add(iter.Key.ToString(), iter.Value.ToJsonObject());
            }
            levelsJsonObject.fields.Add(OPENED_BAGS_KEY, jsonBag);

            return levelsJsonObject;
        }
    }
}
