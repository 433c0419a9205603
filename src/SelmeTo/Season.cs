/*
 * Holds one season's progress: a paywall level and a map from level ids to level stats. Both are
 * read from and written to JSON under paywall_level and levels.
 */
using System;
using System.Collections.Generic;
using SelmeTo.JsonObject;

namespace SelmeTo
{
    public class Season
    {
        public const string LEVELS_KEY = "levels";
        public const string PAYWALL_LEVEL_KEY = "paywall_level";
        public readonly Dictionary<int, Level> Levels = new Dictionary<int, Level>();
        public readonly PaywallLevel PaywallLevel = new PaywallLevel();

        public void ReadFromJson(JSON jsonObject)
        {
            PaywallLevel.ReadFromJson(jsonObject.ToJSON(PAYWALL_LEVEL_KEY));

            var levelsContainer = jsonObject.ToJSON(LEVELS_KEY);
            foreach (var pair in levelsContainer.fields)
            {
                int levelId;
                // Level keys that are not integers are skipped, and each kept value is cast to
                // JSON, so it has to be an object.
                if (Int32.TryParse(pair.Key, out levelId))
                {
                    var level = new Level();
                    level.ReadFromJson((JSON)pair.Value);
                    Levels.Add(levelId, level);
                }
            }
        }

        public JSON ToJsonObject()
        {
            var result = new JSON();
            var levelJson = new JSON();
            foreach (var pair in Levels)
            {
                // Level ids are written as decimal strings, which matches the keys parsed on read.
                levelJson.fields.Add(pair.Key.ToString(), pair.Value.ToJsonObject());
            }
            result.fields.Add(LEVELS_KEY, levelJson);
            result.fields.Add(PAYWALL_LEVEL_KEY, PaywallLevel.ToJsonObject());
            return result;
        }

    }
}
