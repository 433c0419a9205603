/*
 * Scene parameters for a game level. Season, level, level type and start call type come from the
 * constructor. The x2, daily-bonus extra-moves and won-before flags stay false unless set
 * afterwards.
 */
using Mitaro.TreasureHunters.Scenes;

namespace Mitaro.TreasureHunters.Game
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
