/*
 * Defines a common social profile and the per-network shapes it is built from. VKSocialProfile and
 * OKSocialProfle fill themselves from network JSON. Conversion operators map them, and a Facebook
 * profile, into SocialProfile: names are lowercased with "ё" replaced by "е", gender is mapped to
 * the same 0/1/2 code, and age comes from a birth date where one is given. SocialProfile then
 * saves itself with ToJsonObject and restores itself with ReadFromJson under the same keys.
 * VKPesonResponce and VKIdsResponce unpack the "response" array of VK replies.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace Social
{
    public class SocialProfile
    {
        public string Uid;
        public string PictureUrl;
        public string Name;
        public int Age;
        public int Sex; //0 - unknown, 2 - male, 1 - female
        public string FirstName;
        public string LastName;
        public string Country;
        public string City;

        private const string UID_KEY = "Uid";
        private const string PICTUREURL_KEY = "PictureUrl";
        private const string NAME_KEY = "Name";
        private const string AGE_KEY = "Age";
        private const string SEX_KEY = "Sex";
        private const string FIRSTNAME_KEY = "FirstName";
        private const string LASTNAME_KEY = "LastName";
        private const string COUNTRY_KEY = "Country";
        private const string CITY_KEY = "City";

        /// <summary>
        /// This conversion is implicit, unlike the Facebook and OK ones, so a VKSocialProfile can
        /// be assigned to a SocialProfile without a cast. The integer uid becomes a string, and
        /// VK's sex value already uses the 0/1/2 code, so it is copied as is.
        /// </summary>
        public static implicit operator SocialProfile(VKSocialProfile res)
        {
            SocialProfile socialProfile = new SocialProfile();

            socialProfile.Uid = res.uid.ToString();
            // Each name part is lowercased and every "ё" becomes "е", and Name joins the two parts
            // with a space; for example "Пётр" and "Иванов" give "петр иванов".
            socialProfile.FirstName = res.first_name.ToLower().Replace("ё", "е");
            socialProfile.LastName = res.last_name.ToLower().Replace("ё", "е");
            socialProfile.Name = socialProfile.FirstName + " " + socialProfile.LastName;
            socialProfile.PictureUrl = res.photo_medium;
            socialProfile.Sex = res.sex;
            
            // A missing bdate, or one that fails to parse, leaves Age at 0.
            if (!string.IsNullOrEmpty(res.bdate))
            {
                DateTime birthday = DateTime.Now;
                if (DateTime.TryParseExact(res.bdate, VKSocialProfile.TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday))
                {
                    // Age is the whole number of days since the birthday divided by 365 and
                    // truncated; for example, 3660 days gives 10.
                    socialProfile.Age = (int)((DateTime.Now - birthday).TotalDays / 365.0);
                }
            }

            socialProfile.City = res.city;
            socialProfile.Country = res.country;
            return socialProfile;
        }

        /// <summary>
        /// Name is taken from the response's own full name rather than joined from the parts, and
        /// the picture comes from the nested picture.data.url.
        /// </summary>
        public static explicit operator SocialProfile(Social.Integration.FacebookSocialProfile res)
        {
            SocialProfile socialProfile = new SocialProfile();

            socialProfile.Uid = res.id;
            socialProfile.Name = res.name.ToLower().Replace("ё", "е");
            socialProfile.PictureUrl = res.picture.data.url;

            socialProfile.FirstName = res.first_name.ToLower().Replace("ё", "е");
            socialProfile.LastName = res.last_name.ToLower().Replace("ё", "е");

            // "male" maps to 2 and "female" to 1, and any other non-empty value maps to 0; a null
            // or empty gender leaves Sex at its default of 0.
            if (!string.IsNullOrEmpty(res.gender))
            {
                if (res.gender == "male")
                {
                    socialProfile.Sex = 2;
                }
                else if (res.gender == "female")
                {
                    socialProfile.Sex = 1;
                }
                else
                {
                    socialProfile.Sex = 0;
                }
            }

            if (!string.IsNullOrEmpty(res.birthday))
            {
                DateTime birthday = DateTime.Now;
                // The Facebook birthday must match "MM/dd/yyyy" exactly, for example "07/15/1990";
                // otherwise Age stays 0.
                if (DateTime.TryParseExact(res.birthday, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out birthday))
                {
                    socialProfile.Age = (int)((DateTime.Now - birthday).TotalDays / 365.0);
                }
            }

            socialProfile.Country = res.country;
            socialProfile.City = res.city;
            return socialProfile;
        }

        /// <summary>
        /// OK supplies age directly, so no date is parsed here. City and country come from the
        /// nested location, which the OKSocialProfle constructor creates, so it is non-null unless
        /// replaced from outside.
        /// </summary>
        public static explicit operator SocialProfile(OKSocialProfle res)
        {
            SocialProfile socialProfile = new SocialProfile();
            
            socialProfile.Name = res.name.ToLower().Replace("ё", "е");
            socialProfile.Uid = res.uid;
            socialProfile.PictureUrl = res.pic_1;

            socialProfile.FirstName = res.first_name.ToLower().Replace("ё", "е");
            socialProfile.LastName = res.last_name.ToLower().Replace("ё", "е");

            if (!string.IsNullOrEmpty(res.gender))
            {
                if (res.gender == "male")
                {
                    socialProfile.Sex = 2;
                }
                else if (res.gender == "female")
                {
                    socialProfile.Sex = 1;
                }
                else
                {
                    socialProfile.Sex = 0;
                }
            }

            socialProfile.Age = res.age;
            socialProfile.City = res.location.city;
            socialProfile.Country = res.location.country;

            return socialProfile;
        }

        /// <summary>
        /// Writes all nine fields under the same keys that ReadFromJson reads, with Age and Sex as
        /// integers.
        /// </summary>
        public JsonObject.JSON ToJsonObject()
        {
            return new JsonObject.JSON()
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
                        { CITY_KEY, City },
				}
            };
        }

        /// <summary>
        /// Restores every field written by ToJsonObject, using the same keys.
        /// </summary>
        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            Uid = jsonObject.ToString(UID_KEY);
            PictureUrl = jsonObject.ToString(PICTUREURL_KEY);
            Name = jsonObject.ToString(NAME_KEY);
            Age = jsonObject.ToInt(AGE_KEY);
            Sex = jsonObject.ToInt(SEX_KEY);
            FirstName = jsonObject.ToString(FIRSTNAME_KEY);
            LastName = jsonObject.ToString(LASTNAME_KEY);
            Country = jsonObject.ToString(COUNTRY_KEY);
            City = jsonObject.ToString(CITY_KEY);
        }
    }

    #region VK
    /// <summary>
    /// Profile shape as returned by VK. ReadFromJson maps JSON "id" to uid and keeps only the
    /// "title" of the nested city and country objects.
    /// </summary>
    public class VKSocialProfile
    {
        public int uid; //id
        public string first_name;
        public string last_name;
        public string photo_medium;
        public int online;
        public int user_id;
        public string deactivated;
        public string bdate; //format "dd.MM.yyyy"
        public int sex; //0 - unknown, 2 - male, 1 - female
        public string country; //title
        public string city; //title

        /// <summary>
        /// The bdate parsing in the VK conversion uses this exact format, so "15.07.1990" parses
        /// and any other form leaves Age at 0.
        /// </summary>
        public const string TIME_FORMAT = "dd.MM.yyyy";

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            uid = jsonObject.ToInt("id");
            first_name = jsonObject.ToString("first_name");
            last_name = jsonObject.ToString("last_name");
            photo_medium = jsonObject.ToString("photo_medium");
            online = jsonObject.ToInt("online");
            user_id = jsonObject.ToInt("user_id");
            deactivated = jsonObject.ToString("deactivated");
            bdate = jsonObject.ToString("bdate");
            sex = jsonObject.ToInt("sex");
            var city = jsonObject.ToJSON("city");
            // When the city or country object is absent, the matching field stays null.
            if (city != null)
            {
                this.city = city.ToString("title");
            }
            var country = jsonObject.ToJSON("country");
            if (country != null)
            {
                this.country = country.ToString("title");
            }
        }
    }

    /// <summary>
    /// Reads the "response" array into one VKSocialProfile per element, in the same order.
    /// </summary>
    public class VKPesonResponce
    {
        public VKSocialProfile[] response;

        public void ReadFromJson(JsonObject.JSON json)
        {
            JsonObject.JSON[] jsonArray = json.ToArray<JsonObject.JSON>("response");
            this.response = new VKSocialProfile[jsonArray.Length];
            for (int i = 0; i < this.response.Length; i++)
            {
                this.response[i] = new VKSocialProfile();
                this.response[i].ReadFromJson(jsonArray[i]);
            }
        }
    }

    /// <summary>
    /// Reads the "response" array as plain integers.
    /// </summary>
    public class VKIdsResponce
    {
        public int[] response;

        public void ReadFormJson(JsonObject.JSON jsonObject)
        {
            response = jsonObject.ToArray<int>("response");
        }
    }
    #endregion

    #region Ok
    public class OKSocialProfle
    {
        public string uid;
        public string birthday;
        public int age;
        public string first_name;
        public string last_name;
        public string name;
        public string gender;
        public bool has_email;
        public string pic_1;
        public string pic_2;
        public OkLocation location;

        /// <summary>
        /// Creating location up front lets the conversion read location.city and location.country
        /// even when the JSON has no "location" object.
        /// </summary>
        public OKSocialProfle()
        {
            this.location = new OkLocation();
        }

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            uid = jsonObject.ToString("uid");
            birthday = jsonObject.ToString("birthday");
            age = jsonObject.ToInt("age");
            first_name = jsonObject.ToString("first_name");
            last_name = jsonObject.ToString("last_name");
            name = jsonObject.ToString("name");
            gender = jsonObject.ToString("gender");
            has_email = jsonObject.ToBoolean("has_email");
            pic_1 = jsonObject.ToString("pic_1");
            pic_2 = jsonObject.ToString("pic_2");
            var locationJson = jsonObject.ToJSON("location");
            // Without a "location" object, the pre-created location keeps null country and city.
            if (locationJson != null)
            {
                location.ReadFromJson(locationJson);
            }
        }
    }

    /// <summary>
    /// Unlike VK, OK gives country and city as plain strings, not nested objects with a title.
    /// </summary>
    public class OkLocation
    {
        public string country;
        public string city;

        private const string COUNTRY_KEY = "country";
        private const string CITY_KEY = "city";

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            country = jsonObject.ToString(COUNTRY_KEY);
            city = jsonObject.ToString(CITY_KEY);
        }
    }
    #endregion
}
