// The game's own code, written from its callers: the game installer, the bonuses, the stone eater,
// the win and defeat windows ask whether a level belongs to a metaworld.
public static class LevelTypeExtensions
{
    /// <summary>
    /// True for the levels of both metaworld versions.
    /// </summary>
    public static bool IsAnyMetaworld(this LevelType levelType)
    {
        return levelType == LevelType.Metaworld || levelType == LevelType.MetaworldV2;
    }
}
