/*
 * One season's progress: a map from level number to Level, plus a PaywallLevel. ReadFromJson fills
 * both from the "paywall_level" and "levels" fields. ToJsonObject writes them back under the same
 * keys, turning each level number into a decimal string so the reader can parse it again.
 */
using UnityEngine;
using System.Collections.Generic;
using JsonObject;
using PlayerData;

namespace ServerDataModel
{
    public class Season
    {
        public Dictionary<int, Level> levels;
        public PaywallLevel paywall_level;

        public const string PAYWALL_LEVEL_KEY = "paywall_level";
        public const string LEVELS_KEY = "levels";

        public Season()
        {
            levels = new Dictionary<int, Level>();
            paywall_level = new PaywallLevel();
        }

        public void ReadFromJson(JSON jsonObject)
        {
            paywall_level.ReadFromJson(jsonObject.ToJSON(PAYWALL_LEVEL_KEY));
            JSON levelsObject = jsonObject.ToJSON(LEVELS_KEY);
            foreach (var level in levelsObject.fields)
            {
                int levelIndex = 0;
                // Non-numeric level keys are skipped, and a repeated level number throws from Add,
                // since the map is not cleared before reading.
                if (int.TryParse(level.Key, out levelIndex))
                {
                    Level newLevel = new Level();
                    newLevel.ReadFromJson((JSON)level.Value);
                    levels.Add(levelIndex, newLevel);
                }
            }
        }

        public JSON ToJsonObject()
        {
            JSON data = new JSON();

            JSON levelsJsonObject = new JSON();
            foreach (var level in levels)
            {
                levelsJsonObject.fields.Add(level.Key.ToString(), level.Value.ToJsonObject());
            }

            data.fields.Add(LEVELS_KEY, levelsJsonObject);
            data.fields.Add(PAYWALL_LEVEL_KEY, paywall_level.ToJsonObject());

            return data;
        }
    }


}
