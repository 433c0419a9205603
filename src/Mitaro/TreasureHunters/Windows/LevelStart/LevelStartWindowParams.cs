/*
 * Carries the season, level and level type that the level-start windows use to load the task,
 * scores and title.
 */
namespace Mitaro.TreasureHunters.Windows.LevelStart
{
    public class LevelStartWindowParams : BaseWindowParams
    {
        public int Season;
        public int Level;
        public LevelType LevelType;

        public LevelStartWindowParams(int season, int level, LevelType levelType)
        {
            Season = season;
            Level = level;
            LevelType = levelType;
        }
    }
}
