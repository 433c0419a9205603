/*
 * Reads the token endpoint reply that OkAdapter gets both when it exchanges a login code and when
 * it refreshes a token. It can also write the same three fields back out.
 */
using JsonObject;
using Newtonsoft.Json;

namespace SocialNetworks.Adapters
{
    public class OkTokenResponce
    {
        private const string ACCESS_TOKEN_KEY = "access_token";
        private const string REFRESH_TOKEN_KEY = "refresh_token";
        /// <summary>
        /// TokenType is read from and written under the "user_id" key.
        /// </summary>
        private const string TOKEN_TYPE_KEY = "user_id";

        public string AccessToken;
        public string RefreshToken;
        public string TokenType;

        public void ReadFromJson(JSON jsonObject)
        {
            // After a refresh, OkAdapter treats an empty AccessToken here as a failure and returns
            // code -11.
            AccessToken = jsonObject.ToString(ACCESS_TOKEN_KEY);
            RefreshToken = jsonObject.ToString(REFRESH_TOKEN_KEY);
            TokenType = jsonObject.ToString(TOKEN_TYPE_KEY);
        }

        public string ToJsonString()
        {
            JSON jsonObject = new JSON();

            jsonObject.fields.Add(ACCESS_TOKEN_KEY, AccessToken);
            jsonObject.fields.Add(REFRESH_TOKEN_KEY, RefreshToken);
            jsonObject.fields.Add(TOKEN_TYPE_KEY, TokenType);

            return jsonObject.serialized;
        }
    }
}
