/*
 * Event holding the LevelLoseContext that the analytics handler switches on.
 */
using Mitaro.TreasureHunters.Windows.LevelDefeat;

namespace Mitaro.TreasureHunters.Game.Task.Events
{
    public class UserLostLevel
    {
        public LevelLoseContext Context;
        
        public UserLostLevel(LevelLoseContext context)
        {
            Context = context;
        }
    }
}
