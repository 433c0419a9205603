/*
 * Holds one signed-in social account (network type, user id, name, picture URL and access token)
 * and converts it to and from JSON. ReadFromJson and ToJsonString use the same private key
 * constants, so a string written by one can be parsed and read back by the other.
 */
using UnityEngine;

namespace Social
{
    public class SocialData
    {
        public SocialNetworkType Type;
        public string UserId;
        public string UserName;
        public string UserPic;
        public string AccessToken;

        private const string KEY_TYPE = "Type";
        private const string KEY_USER_ID = "UserId";
        private const string KEY_USER_NAME = "UserName";
        private const string KEY_USER_PIC = "UserPic";
        private const string KEY_ACCESS_TOKEN = "AccessToken";

        public void ReadFromJson(JsonObject.JSON json)
        {
            // The network type is stored as its integer value and cast back to the enum here.
            Type = (SocialNetworkType)json.ToInt(KEY_TYPE);
            UserId = json.ToString(KEY_USER_ID);
            UserName = json.ToString(KEY_USER_NAME);
            UserPic = json.ToString(KEY_USER_PIC);
            AccessToken = json.ToString(KEY_ACCESS_TOKEN);
        }

        public string ToJsonString()
        {
            JsonObject.JSON json = new JsonObject.JSON();
            json.fields.Add(KEY_TYPE, (int)Type);
            json.fields.Add(KEY_USER_ID, UserId);
            json.fields.Add(KEY_USER_NAME, UserName);
            json.fields.Add(KEY_USER_PIC, UserPic);
            json.fields.Add(KEY_ACCESS_TOKEN, AccessToken);
            return json.serialized;
        }

        /// <summary>
        /// Resets the type to None and the id and token to empty strings; UserName and UserPic keep
        /// their current values.
        /// </summary>
        public void Clear()
        {
            Type = SocialNetworkType.None;
            UserId = string.Empty;
            AccessToken = string.Empty;
        }
    }
}
