/*
 * Profile fields read from one JSON object. SocialProfile's explicit cast converts it, parsing
 * bdate with TIME_FORMAT.
 */
using JsonObject;

public class VKSocialProfile 
{
    /// <summary>
    /// Day comes first, with a two-digit day and month, for example "05.03.2000".
    /// </summary>
    public const string TIME_FORMAT = "dd.MM.yyyy"; 

    public int uid;
    public string first_name;
    public string last_name;
    public string photo_medium;
    public int online;
    public int user_id;
    public string deactivated;	
	public string bdate;
	public int sex;
	public string country;
	public string city;

	public void ReadFromJson(JSON jsonObject)
    {
        // uid is read from the "id" key, not from "uid".
        uid = jsonObject.ToInt("id");
        first_name = jsonObject.ToString("first_name");
        last_name = jsonObject.ToString("last_name");
        photo_medium = jsonObject.ToString("photo_medium");
        online = jsonObject.ToInt("online");
        user_id = jsonObject.ToInt("user_id");
        deactivated = jsonObject.ToString("deactivated");
		bdate = jsonObject.ToString("bdate");
		sex = jsonObject.ToInt("sex");

		// city and country arrive as nested objects whose "title" is kept. A missing object leaves
		// the field unchanged, which is null on a new instance.
		JSON cityJson = jsonObject.ToJSON("city");
		if (cityJson != null)
			city = cityJson.ToString("title");

		JSON countryJson = jsonObject.ToJSON("country");
		if (countryJson != null)
			country = countryJson.ToString("title");
    }
}
