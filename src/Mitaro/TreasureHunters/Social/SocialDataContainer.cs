/*
 * Holds the app friends' profiles and converts them to and from JSON as one array under
 * app_friends, using each SocialProfile's own conversion.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Social
{
    public class SocialDataContainer
    {
        private const string APP_FRIENDS = "app_friends";

        public List<SocialProfile> AppFriends;
        
        public SocialDataContainer()
        {
            // Starting with an empty list lets ToJsonObject write an empty array without a null
            // check.
            AppFriends = new List<SocialProfile>();
        }

        public JsonObject.JSON ToJsonObject()
        {
            var jsonObject = new JsonObject.JSON();

            var jsonAppFriends = new JsonObject.JSON[AppFriends.Count];
            for (var i = 0; i < jsonAppFriends.Length; i++)
            {
                jsonAppFriends[i] = AppFriends[i].ToJsonObject();
            }

            jsonObject.fields.Add(APP_FRIENDS, jsonAppFriends);
            return jsonObject;
        }

        public void ReadFromJson(JsonObject.JSON jsonObject)
        {
            var jsonAppFriends = jsonObject.ToArray<JsonObject.JSON>(APP_FRIENDS);
            
            // Profiles are appended to the current list, so a second read keeps the earlier ones.
            for (var i = 0; i < jsonAppFriends.Length; i++)
            {
                var profile = new SocialProfile();
                profile.ReadFromJson(jsonAppFriends[i]);
                AppFriends.Add(profile);
            }
        }
    }
}
