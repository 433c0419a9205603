/*
 * An empty event message; its type alone carries the meaning.
 */
using JetBrains.Annotations;

namespace Game.Task.Events
{
    [PublicAPI]
    public class UserGetBronzeScore
    {
    }
}
