// The game's own code, written from its callers (EnumStoreTypeAttribute, PlayerPrefsDataReader,
// PlayerPrefsDataWriter).

/// <summary>
/// How the serializer stores an enum member: its number (the default) or its name.
/// </summary>
public enum EnumStoreType
{
    Value,
    Name
}
