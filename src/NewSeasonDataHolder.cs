/*
 * Persists one NewSeasonData in PlayerPrefs as JSON. The constructor loads it, or saves fresh
 * defaults, and WriteData re-serializes the whole object.
 */
using UnityEngine;

public class NewSeasonDataHolder
{
	const string NEW_SEASON_DATA_KEY = "NewSeasonData";

	public NewSeasonData Data;

	public NewSeasonDataHolder()
	{
		if(PlayerPrefs.HasKey(NEW_SEASON_DATA_KEY))
			Data = new NewSeasonData(new JsonObject.JSON(PlayerPrefs.GetString(NEW_SEASON_DATA_KEY)));
		else
		{
			Data = new NewSeasonData();
			WriteData();
		}
	}

	public void WriteData()
	{
		PlayerPrefs.SetString(NEW_SEASON_DATA_KEY, Data.ToJsonObject().serialized);
		PlayerPrefs.Save();
	}
}
