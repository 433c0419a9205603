/*
 * Win event carrying season, level, level type and battle result. All four are set once in the
 * constructor and have private setters. The analytics handler shown reads none of them.
 */
namespace Mitaro.TreasureHunters.Game.Task.Events
{
    public class UserWonLevel
    {
        public UserWonLevel(int season, int level, LevelType levelType, EndBattleResult endBattleResult)
        {
            Season = season;
            Level = level;
            LevelType = levelType;
            EndBattleResult = endBattleResult;
        }

        public int Season { get; private set; }

        public int Level { get; private set; }

        public LevelType LevelType { get; private set; }

        public EndBattleResult EndBattleResult { get; private set; }
    }
}
