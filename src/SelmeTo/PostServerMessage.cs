/*
 * Message for posting a user event, such as a life request or gift. The content id given at
 * construction decides how the string list is keyed: for LivesGift it is written as ppids,
 * otherwise as a nested params entry inside the params object. PostRequestData.PrepareMessage
 * fills the fields before SelmeToServer sends the message.
 */
using System.Collections.Generic;
using JsonObject;

namespace SelmeTo
{
    public class PostServerMessage : AuthorizedMessage
    {
        public const string GET_LIFE = "get_life";
        public const string GET_KEYS = "get_keys";
        public const string LIFE_GIFT = "life_gift";
        public const string RESPONSE_ACCEPT_LIFE_GIFT = "user_events/gift_life_friends_today";

        public readonly PostServerMessageParams Params;

        public PostServerMessage(PostMessages.PostMessageContentId messageContentId)
        {
            Method = "user_events/post";
            Params = new PostServerMessageParams(messageContentId);
        }

        public override JSON ToJson()
        {
            JSON json = base.ToJson();
            json.fields.Add(PARAMS_KEY, Params.ToJsonObject());
            return json;
        }
    }

    public class PostServerMessageParams
    {
        private const string PPID_KEY = "ppid";
        private const string TYPE_KEY = "type";
        private const string NAME_KEY = "name";
        private const string PARAMS_KEY = "params";
        private const string PPIDS_KEY = "ppids";

        private readonly PostMessages.PostMessageContentId _messageContentId;

        public string Name;
        public List<string> Params;
        public string Ppid;
        public string Type;

        /// <summary>
        /// The content id is fixed here and read only at serialization.
        /// </summary>
        public PostServerMessageParams(PostMessages.PostMessageContentId messageContentId)
        {
            Params = new List<string>();
            _messageContentId = messageContentId;
        }

        /// <summary>
        /// Example: content id LivesGift with list [x, y] yields ppids: [x, y], while Lives yields
        /// params: [x, y]. The list is copied to an array when this runs.
        /// </summary>
        public JSON ToJsonObject()
        {
            return new JSON
            {
                fields =
                {
                    {PPID_KEY, Ppid},
                    {TYPE_KEY, Type},
                    {_messageContentId == PostMessages.PostMessageContentId.LivesGift ? PPIDS_KEY : PARAMS_KEY, Params.ToArray()},
                    {NAME_KEY, Name}
                }
            };
        }
    }
}
