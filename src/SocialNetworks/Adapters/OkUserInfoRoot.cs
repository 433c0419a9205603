/*
 * Reads the users.getInfo reply, which OkAdapter first wraps under a "profiles" key, into one
 * OkSocialProfle per array element, kept in order.
 */
using JsonObject;

namespace SocialNetworks.Adapters
{
    public class OkUserInfoRoot
    {
        public const string PROFILES_KEY = "profiles";

        public OkSocialProfle[] Profiles;

        public void ReadFromJson(JSON jsonObject)
        {
            JSON[] profilesJson = jsonObject.ToArray<JSON>(OkUserInfoRoot.PROFILES_KEY);
            // Sized from the JSON array, so an empty reply gives an empty, non-null Profiles.
            Profiles = new OkSocialProfle[profilesJson.Length];
            for (int i = 0; i < Profiles.Length; i++)
            {
                Profiles[i] = new OkSocialProfle();
                Profiles[i].ReadFromJson(profilesJson[i]);
            }
        }
    }
}
