// The game's own code, written from its callers: the server messages that derive from it
// (AuthenticationMessage, FriendsServerMessage, ...) and ServerController/ServerWorker, which set
// ppid and send ToJsonString().
using JsonObject;

/// <summary>
/// Body of a request to the game server: the method and the player's ppid; derived messages add
/// their params under PARAMS_KEY.
/// </summary>
public class BaseServerMessage
{
    protected const string PARAMS_KEY = "params";

    private const string METHOD_KEY = "method";
    private const string PPID_KEY = "ppid";

    public string method;
    public string ppid;

    public BaseServerMessage()
    {
    }

    protected virtual JSON ToJsonObject()
    {
        return new JSON { fields = { {METHOD_KEY, method}, {PPID_KEY, ppid} } };
    }

    public string ToJsonString()
    {
        return ToJsonObject().serialized;
    }
}
