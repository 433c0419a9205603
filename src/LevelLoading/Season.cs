/*
 * Parses a season from JSON, either the whole levels array at once or one level on demand by
 * index. SeasonWithPaywall also reads a single paywall level after the list.
 */
using System;
using JsonObject;

namespace LevelLoading
{
    /// <summary>
    /// Объект состоящий из последовательности уровней.
    /// </summary>
    [Serializable]
    public class Season
    {
        public Level[] levels;

        #region Methods

        public virtual void ReadFromJson(JSON jsonObject)
        {
            JSON[] ar = jsonObject.ToArray<JSON>("levels");
            // Sized to the JSON count, so levels[i] matches JSON entry i.
            levels = new Level[ar.Length];
            for(int i = 0; i < levels.Length; ++i)
            {
                levels[i] = new Level();
                levels[i].ReadFromJson(ar[i]);
            }
        }

        public Level ReadCurrentLevel(JsonObject.JSON jsonObject, int index)
        {
            Level level = null;
            JsonObject.JSON[] ar = jsonObject.ToArray<JsonObject.JSON>("levels");
            // An out-of-range index, negative included, returns null instead of throwing; for
            // example, with three levels, index 3 gives null.
            if (index >= 0 && index < ar.Length)
            {
                level = new Level();
                level.ReadFromJson(ar[index]);
            }
            return level;
        }
        #endregion
    }


    /// <summary>
    /// Объект состоящий из последовательности уровней и paywall level.
    /// </summary>
    [Serializable]
    public class SeasonWithPaywall : Season
    {
        public Level paywall;

        #region Methods

        public override void ReadFromJson(JSON jsonObject)
        {
            base.ReadFromJson(jsonObject);
            paywall = ReadPaywallLevel(jsonObject);
        }
        #endregion

        public Level ReadPaywallLevel(JsonObject.JSON jsonObject)
        {
            Level level = null;
            // Unlike ReadCurrentLevel there is no range check here; a Level is always created and
            // filled from the paywall_level object.
            JsonObject.JSON paywallObject = jsonObject.ToJSON("paywall_level");
            level = new Level();
            level.ReadFromJson(paywallObject);
            return level;
        }
    }
}
