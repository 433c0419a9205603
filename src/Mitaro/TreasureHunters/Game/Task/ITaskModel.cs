using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Task
{
    /// <summary>
    /// Read-only view of the current targets.
    /// </summary>
    public interface ITaskModel
    {
        List<LevelTarget> CurrentTargets { get; }
    }
}
