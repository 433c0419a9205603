/*
 * Holds when the update window was last shown and how many times it opened on its own, and
 * converts both to and from JSON.
 */
using System;
using JsonObject;

namespace Mitaro.TreasureHunters.ApplicationUpdate
{
    public class ApplicationUpdateWindowData
    {
        private const string LAST_SHOW_TIME = "LastShowTime";
        private const string AUTO_SHOWS_COUNT_KEY = "AutoShowsCount";

        public DateTime LastShowTime;
        public int AutoShowsCount;

        public ApplicationUpdateWindowData(JSON json)
        {
            // DateTime.Parse follows the current culture, so the stored text must be in a form it
            // can read back.
            LastShowTime = DateTime.Parse(json.ToString(LAST_SHOW_TIME));
            AutoShowsCount = json.ToInt(AUTO_SHOWS_COUNT_KEY);
        }

        public ApplicationUpdateWindowData()
        {
            // Dates the last show 24 hours back, so a fresh install starts as if a day has already
            // passed; AutoShowsCount starts at 0.
            LastShowTime = DateTime.Now - new TimeSpan(24, 0, 0);
        }

        public JSON ToJsonObject()
        {
            return new JSON()
            {
                fields =
                {
                    {
                        LAST_SHOW_TIME, LastShowTime
                    },
                    {
                        AUTO_SHOWS_COUNT_KEY, AutoShowsCount
                    }
                }
            };
        }
    }
}
