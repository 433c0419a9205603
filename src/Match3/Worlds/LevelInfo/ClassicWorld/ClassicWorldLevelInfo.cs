namespace Match3.Worlds.LevelInfo.ClassicWorld
{
    /// <summary>
    /// A level of the classic world: a season's level, or the paywall level that closes the
    /// season.
    /// </summary>
    public abstract class ClassicWorldLevelInfo : ILevelInfo
    {
        public readonly int SeasonNumber;

        protected ClassicWorldLevelInfo(int seasonNumber)
        {
            SeasonNumber = seasonNumber;
        }

        public LevelWorld LevelWorld
        {
            get { return LevelWorld.Classic; }
        }

        public abstract ClassicWorldLevelType LevelType { get; }
    }
}
