/*
 * JSON message for the two accept endpoints. It adds a params object with category and friends to
 * the method, ppid and session fields that the base classes write.
 * AcceptRequestData.PrepareMessage fills it before SelmeToServer serializes it.
 */
using System.Collections.Generic;
using JsonObject;

namespace SelmeTo
{
    public class AcceptServerMessage : AuthorizedMessage
    {
        public const string REQUEST_ACCEPT = "user_events/request_accept";
        public const string RESPONSE_ACCEPT = "user_events/response_accept";

        public readonly AcceptServerMessageParams Params = new AcceptServerMessageParams();

        public AcceptServerMessage()
        {

        }

        public override JSON ToJson()
        {
            JSON json = base.ToJson();
            // Appended after the base fields, so the final object holds method, ppid, session and
            // params.
            json.fields.Add(PARAMS_KEY, Params.ToJsonObject());
            return json;
        }
    }

    public class AcceptServerMessageParams
    {
        public const string GET_LIFE = "get_life";
        public const string LIFE_GIFT = "life_gift";
        
        private const string CATEGORY_KEY = "category";
        private const string FRIENDS_KEY = "friends";

        public string Category;
        public List<string> Friends = new List<string>();

        public AcceptServerMessageParams()
        {

        }

        /// <summary>
        /// Friends is copied to an array at serialization, so later changes to the list do not
        /// affect JSON already built.
        /// </summary>
        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields =
                {
                    {CATEGORY_KEY, Category},
                    {FRIENDS_KEY, Friends.ToArray()}
                }
            };
        }
    }
}
