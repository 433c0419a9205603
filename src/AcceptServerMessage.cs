// The game's own code, written from its callers: ServerController/ServerWorker.AcceptPostImpl and
// AcceptRequestData.PrepareMessage.
using System.Collections.Generic;
using JsonObject;

/// <summary>
/// Accepts friends' life requests or life gifts; AcceptRequestData sets the method.
/// </summary>
public class AcceptServerMessage : AuthorizedMessage
{
    public const string REQUEST_ACCEPT = "user_events/request_accept";
    public const string RESPONSE_ACCEPT = "user_events/response_accept";

    public AcceptServerMessageParams @params;

    public AcceptServerMessage() : base()
    {
        @params = new AcceptServerMessageParams();
    }

    protected override JSON ToJsonObject()
    {
        JSON result = base.ToJsonObject();
        result.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        return result;
    }
}

public class AcceptServerMessageParams
{
    public const string GET_LIFE = "get_life";
    public const string LIFE_GIFT = "life_gift";

    private const string CATEGORY_KEY = "category";
    private const string FRIENDS_KEY = "friends";

    public string category;
    public List<string> friends = new List<string>();

    public JSON ToJsonObject()
    {
        return new JSON { fields = { {CATEGORY_KEY, category}, {FRIENDS_KEY, friends.ToArray()} } };
    }
}
