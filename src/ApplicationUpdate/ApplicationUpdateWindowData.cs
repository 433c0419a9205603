/*
 * Holds when the update window was last shown and how many automatic shows have occurred.
 * ToJsonObject and the JSON constructor give it a round trip through JSON.
 */
using System;
using JsonObject;

namespace ApplicationUpdate
{
    public class ApplicationUpdateWindowData
    {
        private const string LAST_SHOW_TIME = "LastShowTime";
        private const string AUTO_SHOWS_COUNT_KEY = "AutoShowsCount";

        public DateTime LastShowTime;
        public int AutoShowsCount;

        public ApplicationUpdateWindowData(JSON json)
        {
            // The saved value must be text that DateTime.Parse accepts.
            LastShowTime = DateTime.Parse(json.ToString(LAST_SHOW_TIME));
            AutoShowsCount = json.ToInt(AUTO_SHOWS_COUNT_KEY);
        }

        public ApplicationUpdateWindowData()
        {
            // Starts a full day in the past; AutoShowsCount keeps its default of 0.
            LastShowTime = DateTime.Now - new TimeSpan(24, 0, 0);
        }

        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields =
                {
                    {LAST_SHOW_TIME, LastShowTime},
                    {AUTO_SHOWS_COUNT_KEY, AutoShowsCount}
                }
            };
        }
    }

}
