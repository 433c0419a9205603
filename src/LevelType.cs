/// <summary>
/// Level kinds with explicit values 0 to 3; Normal is the default.
/// </summary>
public enum LevelType
{
    Normal = 0,
    PayWall = 1,
    Metaworld = 2,
    MetaworldV2 = 3
}
