/*
 * Message carrying the season and the zero-based level index of a clicked map level;
 * LevelsController publishes it.
 */
namespace Map.Levels.Events
{
    public class LevelClicked
    {
        public LevelClicked(int season, int level)
        {
            Season = season;
            Level = level;
        }

        public int Season { get; private set; }
        public int Level { get; private set; }
    }
}
