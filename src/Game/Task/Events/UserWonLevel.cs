/*
 * An event message for a won level, carrying the season, level, level type and end-battle result.
 * The constructor sets them once, and the private setters keep them read-only from outside.
 */
using JetBrains.Annotations;
using Windows.EndBattle;

namespace Game.Task.Events
{
    [PublicAPI]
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
