// The game's own code, written from its callers: UserDataHolder.Options, PlayerPrefsSaver
// (ReadFromJson / ToJsonString, stored encrypted), the sound and music controllers and the
// settings window.
using JsonObject;

/// <summary>
/// The player's settings: sound and music on or off. Both are on for a new player.
/// </summary>
public class UserOptions
{
    private const string SOUND_KEY = "sound";
    private const string MUSIC_KEY = "music";

    public bool Sound = true;
    public bool Music = true;

    /// <summary>
    /// A key missing from the saved JSON keeps its default.
    /// </summary>
    public void ReadFromJson(JSON json)
    {
        if (json.fields.ContainsKey(SOUND_KEY))
        {
            Sound = json.ToBoolean(SOUND_KEY);
        }
        if (json.fields.ContainsKey(MUSIC_KEY))
        {
            Music = json.ToBoolean(MUSIC_KEY);
        }
    }

    public string ToJsonString()
    {
        JSON json = new JSON();
        json.fields.Add(SOUND_KEY, Sound);
        json.fields.Add(MUSIC_KEY, Music);
        return json.serialized;
    }
}
