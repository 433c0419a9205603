/*
 * Builds the login request that SelmeToServer sends to obtain a session. It derives from
 * BaseServerMessage rather than AuthorizedMessage, so no session field is written. The params
 * object carries the player's names, friends, ppid, sex, network type and access token, plus a
 * mobile flag and a platform name. The platform name is fixed when the params are constructed,
 * which happens as the message itself is created.
 */
using System.Collections.Generic;
using Configs;
using JsonObject;
using Utils.Extensions;

namespace SelmeTo
{
    public class AuthenticationMessage : BaseServerMessage
    {
        public readonly AuthenticationMessageParams Params = new AuthenticationMessageParams();

        public AuthenticationMessage()
        {
            Method = "authentication/start";
        }

        public override JSON ToJson()
        {
            JSON json = base.ToJson();
            json.fields.Add(PARAMS_KEY, Params.ToJsonObject());
            return json;
        }
    }

    public class AuthenticationMessageParams
    {
        private const string FIRST_NAME_KEY = "first_name";
        private const string FRIENDS_KEY = "friends";
        private const string LAST_NAME_KEY = "last_name";
        private const string PPID_KEY = "ppid";
        private const string SEX_KEY = "sex";
        private const string TYPE_KEY = "type";
        private const string MOBILE_KEY = "mobile";
        private const string MOBILE_PLATFORM_KEY = "mobile_platform";
        private const string ACCESS_TOKEN_KEY = "access_token";

        public string AccessToken;
        public string FirstName;
        public List<string> Friends;
        public string LastName;
        public bool Mobile;
        public string MobilePlatform;
        public string Ppid;
        public int Sex;
        public string Type;

        /// <summary>
        /// Mobile is always true for this type. Android, Ios and Gameroom map to their platform
        /// strings; any other platform throws here, so creating an AuthenticationMessage fails on
        /// that platform.
        /// </summary>
        public AuthenticationMessageParams()
        {
            Friends = new List<string>();
            Mobile = true;
            MobilePlatform = string.Empty;

            switch (Config.Platform)
            {
                case Platform.Android:
                    MobilePlatform = "android";
                    break;
                
                case Platform.Ios:
                    MobilePlatform = "ios";
                    break;

                case Platform.Gameroom:
                    MobilePlatform = "gameroom";
                    break;
                
                default:
                    throw new System.Exception("cant find implemetation for {0}".FormatString(Config.Platform));
            }
        }

        /// <summary>
        /// Writes all nine keys even when a value is unset. Friends must not be null, since ToArray
        /// is called on it.
        /// </summary>
        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields =
                {
                    {FIRST_NAME_KEY, FirstName},
                    {FRIENDS_KEY, Friends.ToArray()},
                    {LAST_NAME_KEY, LastName},
                    {PPID_KEY, Ppid},
                    {SEX_KEY, Sex},
                    {TYPE_KEY, Type},
                    {MOBILE_KEY, Mobile},
                    {MOBILE_PLATFORM_KEY, MobilePlatform},
                    {ACCESS_TOKEN_KEY, AccessToken}
                }
            };
        }
    }
}
