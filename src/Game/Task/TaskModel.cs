/*
 * Holds the live list of current targets, which stays null until something assigns it.
 */
using System.Collections.Generic;
using Game.Generation;

namespace Game.Task
{
    public class TaskModel : ITaskModel
    {
        public List<LevelTarget> CurrentTargets { get; set; }
    }
}
