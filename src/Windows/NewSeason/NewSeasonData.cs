/*
 * Persisted state of the new-season window: whether it still needs to be shown, and a season
 * number. It converts to and from a JSON object under two fixed keys, and NewSeasonDataHolder
 * stores that JSON in PlayerPrefs.
 */
using UnityEngine;
using Windows.LoadLevel;

namespace Windows.NewSeason
{
    public class NewSeasonData
    {
        private const string NEED_TO_SHOW_NEW_SEASON_WINDOW_KEY = "NeedToShowNewSeasonWindow";
        private const string SEASON_NUMBER_KEY = "SeasonNumber";
        
        public bool NeedToShowNewSeasonWindow;
        public int SeasonNumber;

        /// <summary>
        /// Defaults are false and 0, used when nothing has been stored yet.
        /// </summary>
        public NewSeasonData()
        {
            
        }
        
        public NewSeasonData(JsonObject.JSON json)
        {
            NeedToShowNewSeasonWindow = json.ToBoolean(NEED_TO_SHOW_NEW_SEASON_WINDOW_KEY);
            SeasonNumber = json.ToInt(SEASON_NUMBER_KEY);
        }

        public JsonObject.JSON ToJsonObject()
        {
            return new JsonObject.JSON()
            {
                fields =
                {
                    {NEED_TO_SHOW_NEW_SEASON_WINDOW_KEY, NeedToShowNewSeasonWindow},
                    {SEASON_NUMBER_KEY, SeasonNumber}
                }
            };
        }
    }
}
