// The game's own code, written from its callers: PlayerPrefsDataReader/Writer treat every member
// whose type implements it as nested saved data, and every *Data class kept by a
// PlayerPrefsDataHolder implements it.

/// <summary>
/// Marks a class as saved data that the PlayerPrefs serializer reads and writes.
/// </summary>
public interface IPlayerPrefsData
{
}
