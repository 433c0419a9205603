/// <summary>
/// Carries the new-season window flag and season number, read from and written to a JSON object
/// under the same two keys.
/// </summary>
public class NewSeasonData
{
	const string NEED_TO_SHOW_NEW_SEASON_WINDOW_KEY = "NeedToShowNewSeasonWindow";
	const string SEASON_NUMBER_KEY = "SeasonNumber";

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
		JsonObject.JSON json = new JsonObject.JSON();
        
		// Keys must match the constructor's reads, or a save and reload drops the value.
		json.fields.Add(NEED_TO_SHOW_NEW_SEASON_WINDOW_KEY, NeedToShowNewSeasonWindow);
		json.fields.Add(SEASON_NUMBER_KEY, SeasonNumber);
        
		return json;
	}
}
