/*
 * Holds a social profile read from a JSON object whose keys match the field names one to one.
 * SocialProfile's explicit conversion turns it into the shared profile format, reading the name
 * fields and the nested location.
 */
using UnityEngine;
using JsonObject;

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
	/// location is created up front so that ReadFromJson can fill it in place and the conversion
	/// can read city and country from it; a missing "location" key leaves both null.
	/// </summary>
	public OKSocialProfle ()
	{
		location = new OkLocation ();
	}

    public void ReadFromJson(JSON jsonObject)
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
        var jsonLoc  =jsonObject.ToJSON("location");
        if (jsonLoc !=null)
        {
            location.ReadFromJson(jsonLoc);
        }
    }
}
