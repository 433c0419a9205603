/*
 * Builds a request with the same method name as BestScoreMessage, but on BaseServerMessage, with
 * FriendMessageParams nested under PARAMS_KEY.
 */
using JsonObject;

public class FriendsServerMessage : BaseServerMessage
{
    public FriendMessageParams @params;
    public FriendsServerMessage() : base()
    {
        method = "friends/get_best_friends";
        @params = new FriendMessageParams();
    }

    protected override JSON ToJsonObject()
    {
        JSON result = base.ToJsonObject();
        result.fields.Add(PARAMS_KEY, @params.ToJsonObject());
        return result;
    }


}
