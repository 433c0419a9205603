/*
 * Read-only access to the current level targets, the same member ITaskController declares.
 */
using System.Collections.Generic;

namespace Game.Task
{
    public interface ITaskModel
    {
        List<LevelTarget> CurrentTargets { get; }
    }
}
