/*
 * Scene parameters for a level: season, level and level type, how the level was started, and flags
 * read by game code such as extra moves from the daily bonus.
 */
using Scenes;

namespace Game
{
    public class GameParams : BaseSceneParams
    {
        public int Season;
        public int Level;
        public LevelType LevelType;
        public LevelStartCallType CallType;
        public bool IsX2Mode;
        public bool IsExtraMovesFromDailyBonus;
        public bool UserWonThisLevelBefore;

        public GameParams(int season, int level, LevelType levelType, LevelStartCallType callType)
        {
            Season = season;
            Level = level;
            LevelType = levelType;
            CallType = callType;
        }
    }
}
