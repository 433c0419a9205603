/*
 * Holds the country and city strings from a profile's "location" object; OkSocialProfle fills it
 * only when that object is present.
 */
using JsonObject;

namespace SocialNetworks
{
    public class OkLocation
    {
        private const string COUNTRY_KEY = "country";
        private const string CITY_KEY = "city";

        public string City;
        public string Country;

        public void ReadFromJson(JSON jsonObject)
        {
            Country = jsonObject.ToString(COUNTRY_KEY);
            City = jsonObject.ToString(CITY_KEY);
        }
    }
}
