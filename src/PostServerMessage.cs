/*
 * Authorized request for the "user_events/post" method. The constructor's PostMessageType goes to
 * the params, which use it to pick the JSON key for their list.
 */
using JsonObject;
using UnityEngine;

public class PostServerMessage : AuthorizedMessage
{
    public const string GET_LIFE = "get_life";
    public const string GET_KEYS = "get_keys";
    public const string LIFE_GIFT = "life_gift";
    public const string RESPONSE_ACCEPT_LIFE_GIFT = "user_events/gift_life_friends_today";

    public PostServerMessageParams @params;

    public PostServerMessage(PostMessageType messageType) : base()
    {
        method = "user_events/post";
        @params = new PostServerMessageParams(messageType);
    }

    protected override JSON ToJsonObject()
    {
        JSON result = base.ToJsonObject();
        result.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        return result;
    }
}
