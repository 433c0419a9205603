/*
 * Holds the level and season numbers for a friends request and writes them as a two-field JSON
 * object keyed "level" and "season".
 */
using JsonObject;
public class FriendMessageParams
{
    public int level;
    public int season;
    private const string LEVEL_KEY = "level";
    private const string SEASON_KEY = "season";
    public FriendMessageParams() { }

    public JSON ToJsonObject()
    {
        JSON objectes = new JSON { fields = { {LEVEL_KEY, level}, {SEASON_KEY, season} } };
        return objectes;
    }
}
