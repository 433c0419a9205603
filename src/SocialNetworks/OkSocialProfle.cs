/*
 * Maps one OK user object into fields, reading each one by its snake_case key. OkAdapter converts
 * it to SocialProfile for friend lists, for the current user and for token checks. In a token
 * check, Uid is compared with the stored user id.
 */
using JsonObject;

namespace SocialNetworks
{
    public class OkSocialProfle
    {
        public int Age;
        public string Birthday;
        public string FirstName;
        public string Gender;
        public bool HasEmail;
        public string LastName;
        public OkLocation Location;
        public string Name;
        public string Pic1;
        public string Pic2;
        public string Uid;


        public OkSocialProfle()
        {
            // Created up front so Location is never null, even when a reply has no "location"
            // object.
            Location = new OkLocation();
        }

        public void ReadFromJson(JSON jsonObject)
        {
            Uid = jsonObject.ToString("uid");
            Birthday = jsonObject.ToString("birthday");
            Age = jsonObject.ToInt("age");
            FirstName = jsonObject.ToString("first_name");
            LastName = jsonObject.ToString("last_name");
            Name = jsonObject.ToString("name");
            Gender = jsonObject.ToString("gender");
            HasEmail = jsonObject.ToBoolean("has_email");
            Pic1 = jsonObject.ToString("pic_1");
            Pic2 = jsonObject.ToString("pic_2");
            JSON locationjsonObject = jsonObject.ToJSON("location");
            if (locationjsonObject != null)
            {
                Location.ReadFromJson((locationjsonObject));
            }
        }
    }
}
