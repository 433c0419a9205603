/*
 * An event message carrying the lose context, which the analytics handler switches on to pick
 * which events to send.
 */
using JetBrains.Annotations;

namespace Game.Task.Events
{
    [PublicAPI]
    public class UserLostLevel
    {
        public Windows.LevelDefeat.LevelLoseContext Context;

        public UserLostLevel(Windows.LevelDefeat.LevelLoseContext context)
        {
            Context = context;
        }
    }
}
