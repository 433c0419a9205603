/*
 * Common profile format that the network-specific profile types convert into through explicit
 * casts, and that round-trips through JSON. ToJsonObject and ReadFromJson use the same key
 * constants, so JSON written by one reads back with the same values. Each conversion lowercases
 * names and replaces ё with е, and stores sex as an int: profiles that give gender as a string map
 * male to 2, female to 1 and any other text to 0.
 */
using System;
using JsonObject;
using System.Globalization;

public class SocialProfile
{
	/// <summary>
	/// Both ToJsonObject and ReadFromJson share these constants, so changing any key stops JSON
	/// written with the old key from being read back.
	/// </summary>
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

    public JSON ToJsonObject ()
	{
		JSON res = new JSON ();
		res.fields.Add(UID_KEY, Uid);
		res.fields.Add(PICTUREURL_KEY, PictureUrl);
		res.fields.Add(NAME_KEY, Name);
		res.fields.Add(AGE_KEY, Age);
		res.fields.Add(SEX_KEY, Sex);
		res.fields.Add(FIRSTNAME_KEY, FirstName);
		res.fields.Add(LASTNAME_KEY, LastName);
		res.fields.Add(COUNTRY_KEY, Country);
		res.fields.Add(CITY_KEY, City);

		return res;
	}
    public void ReadFromJson(JSON jsonObject)
    {
		Uid = jsonObject.ToString (UID_KEY);
		PictureUrl = jsonObject.ToString (PICTUREURL_KEY);
		Name = jsonObject.ToString (NAME_KEY);
		Age = jsonObject.ToInt (AGE_KEY);
		Sex = jsonObject.ToInt (SEX_KEY);
		FirstName = jsonObject.ToString (FIRSTNAME_KEY);
		LastName = jsonObject.ToString (LASTNAME_KEY);
		Country = jsonObject.ToString (COUNTRY_KEY);
		City = jsonObject.ToString (CITY_KEY);
    }

	/// <summary>
	/// first_name and last_name must be non-null, because ToLower is called on them directly. Name
	/// is built from the already lowercased parts, so first "Abc" and last "Def" give "abc def".
	/// Sex is copied as is.
	/// </summary>
	public static explicit operator SocialProfile(VKSocialProfile res)
	{
		SocialProfile socialProfile = new SocialProfile();
		socialProfile.Uid = res.uid.ToString();
        socialProfile.FirstName = res.first_name.ToLower().Replace("ё", "е");
        socialProfile.LastName = res.last_name.ToLower().Replace("ё", "е");
        socialProfile.Name = socialProfile.FirstName + " " + socialProfile.LastName;
		socialProfile.PictureUrl = res.photo_medium;
		socialProfile.Sex = res.sex;
        // Age stays 0 when bdate is empty or does not match TIME_FORMAT exactly, for example
        // "05.03" without a year. Otherwise it is the whole elapsed days divided by 365 and
        // truncated: 3650 days gives 10, and 364 gives 0.
        if (!string.IsNullOrEmpty(res.bdate))
        {
            DateTime parsedResult = DateTime.Now;
            if (DateTime.TryParseExact(res.bdate, VKSocialProfile.TIME_FORMAT, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedResult))
            {
                socialProfile.Age = ((int)((DateTime.Now - parsedResult).TotalDays / 365));
            }
        }
		socialProfile.City = res.city;
		socialProfile.Country = res.country;
		return socialProfile;
	}


	/// <summary>
	/// name, first_name and last_name must be non-null, as must picture and picture.data, since
	/// each is dereferenced directly. Unlike the VKSocialProfile cast, Name comes from the
	/// profile's own name field.
	/// </summary>
	public static explicit operator SocialProfile(FacebookSocialProfile res)
	{
		SocialProfile socialProfile = new SocialProfile();
		socialProfile.Uid = res.id;
        socialProfile.Name = res.name.ToLower().Replace("ё", "е");
		socialProfile.PictureUrl = res.picture.data.url;
        socialProfile.FirstName = res.first_name.ToLower().Replace("ё", "е");
        socialProfile.LastName = res.last_name.ToLower().Replace("ё", "е");
        // An empty or null gender leaves Sex at its default of 0, the same value an unrecognised
        // string gets.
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
        DateTime parsedResult = DateTime.Now;
        if (!string.IsNullOrEmpty(res.birthday))
        {
            // birthday must match MM/dd/yyyy with the month first, for example "03/05/2000"; if
            // parsing fails, Age stays 0.
            if (DateTime.TryParseExact(res.birthday, "MM/dd/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedResult))
            {
                socialProfile.Age = ((int)((DateTime.Now - parsedResult).TotalDays / 365));
            }
        }
		socialProfile.Country = res.country;
		socialProfile.City = res.city;
		return socialProfile;
	}

	/// <summary>
	/// No date parsing happens here; age is copied as given. location is read directly, relying on
	/// the OKSocialProfle constructor having created it.
	/// </summary>
	public static explicit operator SocialProfile(OKSocialProfle res)
	{
		SocialProfile shareData = new SocialProfile();
        shareData.Name = res.name.ToLower().Replace("ё", "е");
		shareData.Uid = res.uid;
		shareData.PictureUrl = res.pic_1;
        shareData.FirstName = res.first_name.ToLower().Replace("ё", "е");
        shareData.LastName = res.last_name.ToLower().Replace("ё", "е");
        if (!string.IsNullOrEmpty(res.gender))
        {
            if (res.gender == "male")
            {
                shareData.Sex = 2;
            }
            else if (res.gender == "female")
            {
                shareData.Sex = 1;
            }
            else
            {
                shareData.Sex = 0;
            }
        }
		shareData.Age = res.age;
		shareData.City = res.location.city;
		shareData.Country = res.location.country;
		return shareData;
	}
}
