// The game's own code, written from its callers: the adapters build it from each network's profile, the
// social model keeps the player's and the friends' profiles, the friend panels show Name and PictureUrl.
using System;
using System.Globalization;
using JsonObject;

namespace SocialNetworks.Adapters.SocialUtils
{
    /// <summary>
    /// Network-neutral profile. Sex uses the VK coding: 0 unknown, 1 female, 2 male.
    /// </summary>
    public class SocialProfile
    {
        private const string UID_KEY = "Uid";
        private const string PICTUREURL_KEY = "PictureUrl";
        private const string NAME_KEY = "Name";
        private const string AGE_KEY = "Age";
        private const string SEX_KEY = "Sex";
        private const string FIRSTNAME_KEY = "FirstName";
        private const string LASTNAME_KEY = "LastName";
        private const string COUNTRY_KEY = "Country";
        private const string CITY_KEY = "City";

        public string Uid;
        public string PictureUrl;
        public string Name;
        public int Age;
        public int Sex;
        public string FirstName;
        public string LastName;
        public string Country;
        public string City;

        public static explicit operator SocialProfile(OkSocialProfle profile)
        {
            return new SocialProfile
            {
                Uid = profile.Uid,
                Name = profile.Name,
                PictureUrl = profile.Pic1,
                FirstName = profile.FirstName,
                LastName = profile.LastName,
                Sex = SexFromGender(profile.Gender),
                Age = profile.Age,
                City = profile.Location.City,
                Country = profile.Location.Country
            };
        }

        /// <summary>
        /// "male" is 2, "female" 1, anything else unknown.
        /// </summary>
        public static int SexFromGender(string gender)
        {
            return gender == "male" ? 2 : gender == "female" ? 1 : 0;
        }

        /// <summary>
        /// Whole years since the birthday in the given format, or 0 when it does not parse.
        /// </summary>
        public static int AgeFromBirthday(string birthday, string format)
        {
            DateTime date;
            if (string.IsNullOrEmpty(birthday)
                || !DateTime.TryParseExact(birthday, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return 0;
            }
            return (int) ((DateTime.Now - date).TotalDays / 365.0);
        }

        /// <summary>
        /// Keys match ReadFromJson, so a saved profile loads back.
        /// </summary>
        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields =
                {
                    { UID_KEY, Uid },
                    { PICTUREURL_KEY, PictureUrl },
                    { NAME_KEY, Name },
                    { AGE_KEY, Age },
                    { SEX_KEY, Sex },
                    { FIRSTNAME_KEY, FirstName },
                    { LASTNAME_KEY, LastName },
                    { COUNTRY_KEY, Country },
                    { CITY_KEY, City }
                }
            };
        }

        public void ReadFromJson(JSON json)
        {
            Uid = json.ToString(UID_KEY);
            PictureUrl = json.ToString(PICTUREURL_KEY);
            Name = json.ToString(NAME_KEY);
            Age = json.ToInt(AGE_KEY);
            Sex = json.ToInt(SEX_KEY);
            FirstName = json.ToString(FIRSTNAME_KEY);
            LastName = json.ToString(LASTNAME_KEY);
            Country = json.ToString(COUNTRY_KEY);
            City = json.ToString(CITY_KEY);
        }
    }
}
