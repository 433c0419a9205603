// The game's own code, written from its callers: the VK and Facebook adapters save the signed-in
// session with GetJson and read it back with ReadFromJson.
using JsonObject;

namespace SocialNetworks.Adapters
{
    /// <summary>
    /// Token and user id kept between launches, stored as JSON under "access_token" and "user_id".
    /// </summary>
    public class AuthData
    {
        private const string TOKEN_KEY = "access_token";
        private const string ID_KEY = "user_id";

        public string AccessToken;
        public string UserId;

        public void ReadFromJson(JSON json)
        {
            AccessToken = json.ToString(TOKEN_KEY);
            UserId = json.ToString(ID_KEY);
        }

        public JSON GetJson()
        {
            return new JSON { fields = { { TOKEN_KEY, AccessToken }, { ID_KEY, UserId } } };
        }
    }
}
