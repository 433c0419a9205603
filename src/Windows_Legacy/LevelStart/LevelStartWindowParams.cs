/*
 * Carries the season, level index and level type that a level start window opens with; the
 * constructor sets all three.
 */
using Legacy;

namespace Windows_Legacy.LevelStart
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
