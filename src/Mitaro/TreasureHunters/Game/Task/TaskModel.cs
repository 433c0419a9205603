/*
 * Holds the live target list that TaskController fills with clones and updates.
 */
using System.Collections.Generic;

namespace Mitaro.TreasureHunters.Game.Task
{
    public class TaskModel : ITaskModel
    {
        public List<LevelTarget> CurrentTargets { get; set; }
    }
}
