/*
 * Event asking for the win window, carrying the season and level numbers, the level type and the
 * end-of-battle result; all four are set once in the constructor and can't be changed from
 * outside.
 */
using Windows;
using JetBrains.Annotations;

namespace Events.GameEvents
{
    public class WinWindowRequested
    {
        public WinWindowRequested(int season, int level, LevelType levelType, EndBattleResult endBattleResult)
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
