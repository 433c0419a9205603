/*
 * A win event with season, level number, level type and end result; the constructor sets them
 * once, and nothing outside the class can change them afterwards.
 */
using Legacy;

namespace Game_Legacy.Tasks.Events
{
    public class UserWonLevel : IEvent
    {
        public UserWonLevel(int season, int level, LevelType levelType, LevelResult endBattleResult)
        {
            Season = season;
            Level = level;
            LevelType = levelType;
            EndBattleResult = endBattleResult;
        }
        
        public int Season { get; private set; }
        public int Level { get; private set; }
        public LevelType LevelType { get; private set; }
        public LevelResult EndBattleResult { get; private set; }
    }
}
