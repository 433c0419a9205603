/*
 * Loads season offer state from one PlayerPrefs string at construction, or starts a fresh record
 * when the key is absent. WriteData serializes the whole record back and saves PlayerPrefs
 * immediately.
 */
using UnityEngine;

public class SeasonOffersDataHolder
{
    private const string SEASON_OFFERS_DATA_KEY = "SeasonOffersData";

    public SeasonOffersData Data;

    public SeasonOffersDataHolder()
    {
        if (PlayerPrefs.HasKey(SEASON_OFFERS_DATA_KEY))
            Data = new SeasonOffersData(new JsonObject.JSON(PlayerPrefs.GetString(SEASON_OFFERS_DATA_KEY)));
        else
            Data = new SeasonOffersData();
    }

    public void WriteData()
    {
        PlayerPrefs.SetString(SEASON_OFFERS_DATA_KEY, Data.ToJsonObject().serialized);
        // PlayerPrefs.Save flushes to disk now rather than waiting for application exit.
        PlayerPrefs.Save();
    }
}
