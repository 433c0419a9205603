/*
 * Persists whether the new-season window must be shown, and the season number that goes with it,
 * as one JSON string under a single PlayerPrefs key. NewSeasonData converts to and from JSON;
 * NewSeasonDataHolder loads it on construction, and WriteData saves the current Data.
 */
using Mitaro.TreasureHunters;
using JsonObject;
using UnityEngine;

namespace Mitaro.TreasureHunters.Windows.NewSeason
{
	public class NewSeasonData
	{
		private const string NEED_TO_SHOW_NEW_SEASON_WINDOW_KEY = "NeedToShowNewSeasonWindow";
		private const string SEASON_NUMBER_KEY = "SeasonNumber";

		public bool NeedToShowNewSeasonWindow;
		public int SeasonNumber;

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
			var json = new JsonObject.JSON();

			json.fields.Add(NEED_TO_SHOW_NEW_SEASON_WINDOW_KEY, NeedToShowNewSeasonWindow);
			json.fields.Add(SEASON_NUMBER_KEY, SeasonNumber);

			return json;
		}
	}

	public class NewSeasonDataHolder
	{
		const string NEW_SEASON_DATA_KEY = "NewSeasonData";

		public NewSeasonData Data;

		public NewSeasonDataHolder()
		{
			// Without a saved key, the defaults (false and season 0) are written at once, so later
			// constructions take the load branch.
			if (PlayerPrefs.HasKey(NEW_SEASON_DATA_KEY))
			{
				Data = new NewSeasonData(new JSON(PlayerPrefs.GetString(NEW_SEASON_DATA_KEY)));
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
			PlayerPrefs.Save();
		}
	}
}
