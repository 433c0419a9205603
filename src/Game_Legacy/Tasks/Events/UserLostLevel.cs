/*
 * A loss event with the way the level was lost, which selects the analytics reports, plus the
 * level result.
 */
using Windows_Legacy.LevelDefeat;

namespace Game_Legacy.Tasks.Events
{
    public class UserLostLevel : IEvent
    {
        public LevelLoseContext Context;
        public LevelResult Data;
        
        public UserLostLevel(LevelLoseContext context, LevelResult data)
        {
            Context = context;
            Data = data;
        }
    }
}
