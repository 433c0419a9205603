/*
 * Persistent achievement-tracking state: the GPG login flag, first-start flag, win streak, last
 * launch date and launch streak. It is either built fresh with first-run defaults or read from a
 * JSON object. ToJsonObject writes it back under the same key constants, so reading and writing
 * must stay in step.
 */
using System;

namespace Mitaro.TreasureHunters.GPG.Achievements
{
    public class GPGAchievementsData
    {
        public bool IsUserLoggedToGPG;
        public bool IsFirstAppStart;
        public int Winstreak;
        public DateTime LastLaunchDate;
        public int LaunchStreak;
        
        private const string IS_USER_LOGGED_TO_GPG_KEY = "IsUserLoggedToGPG";
        private const string IS_FIRST_APP_START_KEY = "IsFirstAppStart";
        private const string WINSTREAK_KEY = "Winstreak";
        private const string LAST_LAUNCH_DATE_KEY = "LastLaunchDate";
        private const string LAUNCH_STREAK_KEY = "LaunchStreak";

        /// <summary>
        /// First-run defaults are today as the last launch, a launch streak of 1 and the
        /// first-start flag set. Winstreak stays at zero and the login flag stays false.
        /// </summary>
        public GPGAchievementsData()
        {
            LastLaunchDate = DateTime.Now;
            LaunchStreak = 1;
            IsFirstAppStart = true;
        }

        /// <summary>
        /// Reads each field by its key constant. Only the date has an explicit fallback here.
        /// </summary>
        public GPGAchievementsData(JsonObject.JSON json)
        {
            IsUserLoggedToGPG = json.ToBoolean(IS_USER_LOGGED_TO_GPG_KEY);
            IsFirstAppStart = json.ToBoolean(IS_FIRST_APP_START_KEY);
            Winstreak = json.ToInt(WINSTREAK_KEY);
            // Read back with DateTime.TryParse in the current culture, matching the DateTime.ToString
            // text written by ToJsonObject; a date that no longer parses after a culture change
            // counts as today.
            if (!DateTime.TryParse(json.ToString(LAST_LAUNCH_DATE_KEY), out LastLaunchDate))
            {
                LastLaunchDate = DateTime.Now;
            }
            LaunchStreak = json.ToInt(LAUNCH_STREAK_KEY);
        }

        /// <summary>
        /// Produces the JSON that GPGAchievementsDataHolder serializes and stores. Every field is
        /// written, so a round trip through the JSON constructor restores the same values, apart
        /// from date precision lost in the text form.
        /// </summary>
        public JsonObject.JSON ToJsonObject()
        {
            return new JsonObject.JSON
            {
                fields =
                {
                    {IS_USER_LOGGED_TO_GPG_KEY, IsUserLoggedToGPG},
                    {IS_FIRST_APP_START_KEY, IsFirstAppStart},
                    {WINSTREAK_KEY, Winstreak},
                    {LAST_LAUNCH_DATE_KEY, LastLaunchDate.ToString()},
                    {LAUNCH_STREAK_KEY, LaunchStreak}
                }
            };
        }
    }
}
