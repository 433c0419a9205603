/*
 * Reads the country and city strings from the nested location JSON that OKSocialProfle passes in;
 * the keys are lowercase.
 */
using JsonObject;

public class OkLocation 
{
    private const string COUNTRY_KEY = "country";
    private const string CITY_KEY = "city";

    public string country;
    public string city;

    public void ReadFromJson(JSON jsonObject)
    {
        country = jsonObject.ToString(COUNTRY_KEY);
        city =jsonObject.ToString(CITY_KEY);
    }
}
