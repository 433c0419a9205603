// The game's own code, written from its callers: the messages sent after sign-in (SyncMessage,
// PostServerMessage, BestScoreMessage, ...) and ServerController/ServerWorker, which set session.
using JsonObject;

/// <summary>
/// A request that needs a signed-in player: adds the session the server gave at authentication.
/// </summary>
public class AuthorizedMessage : BaseServerMessage
{
    private const string SESSION_KEY = "session";

    public long session;

    public AuthorizedMessage()
        : base()
    {
    }

    protected override JSON ToJsonObject()
    {
        JSON result = base.ToJsonObject();
        result.fields.Add(SESSION_KEY, session);
        return result;
    }
}
