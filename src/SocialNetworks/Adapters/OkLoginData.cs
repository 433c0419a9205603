/*
 * Carries a saved OK session: the access token, the refresh token and the user id. It converts the
 * session to and from a flat JSON object with those three keys. OkAdapter writes this JSON
 * encrypted to PlayerPrefs after a login or token refresh, and reads it back at the start of Login
 * to try to restore the session.
 */
using JsonObject;

namespace SocialNetworks.Adapters
{
    public class OkLoginData
    {
        private const string ACCESS_TOKEN_KEY = "access_token";
        private const string REFRESH_TOKEN_KEY = "refresh_token";
        private const string USER_ID_KEY = "user_id";

        public string AccessToken;
        public string RefreshToken;
        public string UserId;

        public void ReadFromJson(JSON jsonObject)
        {
            AccessToken = jsonObject.ToString(ACCESS_TOKEN_KEY);
            RefreshToken = jsonObject.ToString(REFRESH_TOKEN_KEY);
            UserId = jsonObject.ToString(USER_ID_KEY);
        }

        public string ToJsonString()
        {
            JSON jsonObject = new JSON();

            jsonObject.fields.Add(ACCESS_TOKEN_KEY, AccessToken);
            jsonObject.fields.Add(REFRESH_TOKEN_KEY, RefreshToken);
            jsonObject.fields.Add(USER_ID_KEY, UserId);

            return jsonObject.serialized;
        }
    }
}
