/*
 * On construction, loads NewSeasonData from one PlayerPrefs string key. When the key is absent, it
 * creates default data and writes it immediately, so later runs find the key. WriteData serializes
 * the current Data back.
 */
using UnityEngine;
using Windows.LoadLevel;

namespace Windows.NewSeason
{
    public class NewSeasonDataHolder
    {
        private const string NEW_SEASON_DATA_KEY = "NewSeasonData";

        public NewSeasonData Data;

        public NewSeasonDataHolder()
        {
            if (PlayerPrefs.HasKey(NEW_SEASON_DATA_KEY))
            {
                Data = new NewSeasonData(new JsonObject.JSON(PlayerPrefs.GetString(NEW_SEASON_DATA_KEY)));
            }
            else
            {
                Data = new NewSeasonData();
                WriteData();
            }
        }

        public void WriteData()
        {
            PlayerPrefs.SetString(NEW_SEASON_DATA_KEY, Data.ToJsonObject().serialized);
            // PlayerPrefs.Save writes to disk now rather than waiting for the application to quit.
            PlayerPrefs.Save();
        }
    }
}
