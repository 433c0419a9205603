// The game's own code, written from its callers: BestScoreMessage and
// BestScoreRequestData.PrepareMessage (level, season, type), ServerController (ppid).
using JsonObject;

/// <summary>
/// Params of the friends' best scores request for one season and level; get_all is always sent.
/// </summary>
public class BestScoreMessageParams
{
    public int level;
    public string ppid;
    public int season;
    public string type;
    private const string LEVEL_KEY = "level";
    private const string PPID_KEY = "ppid";
    private const string SEASON_KEY = "season";
    private const string TYPE_KEY = "type";
    private const string GET_ALL_KEY = "get_all";

    public BestScoreMessageParams() { }

    public JSON ToJsonObject()
    {
        return new JSON { fields = { {LEVEL_KEY, level}, {SEASON_KEY, season}, {PPID_KEY, ppid}, {TYPE_KEY, type}, {GET_ALL_KEY, true} } };
    }
}
