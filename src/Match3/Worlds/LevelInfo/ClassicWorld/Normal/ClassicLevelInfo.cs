using Models.Roots.Players.Progress.Main;

namespace Match3.Worlds.LevelInfo.ClassicWorld.Normal
{
    /// <summary>
    /// A season's level; ThroughLevelNumber counts the levels of all seasons from zero.
    /// </summary>
    public class ClassicLevelInfo : ClassicWorldLevelInfo
    {
        public readonly int LevelNumber;

        public ClassicLevelInfo(int seasonNumber, int levelNumber) : base(seasonNumber)
        {
            LevelNumber = levelNumber;
        }

        public override ClassicWorldLevelType LevelType
        {
            get { return ClassicWorldLevelType.Classic; }
        }

        public int ThroughLevelNumber
        {
            get { return SeasonNumber * SeasonProgress.LevelsCount + LevelNumber; }
        }
    }
}
