/*
 * A runtime copy of a level task that tracks how much is left, keeps the starting amount in Max,
 * and raises OnUnknownModeChanged every time its unknown mode is set, even to the same value.
 */
using System;
using Scenes.Match3.Items.Substrates.Bushes;
using Scenes.Match3.Items.Substrates.Snows;
using Scenes.Match3.Items.Substrates.Stones;
using Scenes.Match3.Tasks;
using Match3.Models.Seasons.Levels.Tasks;

namespace Game_Legacy
{
    [Serializable]
    public class Task : LevelTask
    {
        public int RemainingCount;
        public readonly int Max;
        public Action<bool> OnUnknownModeChanged;
        private bool _isUnknownMode;
        
        public Task(LevelTask task) :
            base(task.TaskId, task.SubType, task.Count, task.OriginalKey, task.Nearly, false)
        {
            Max = task.Count;
            RemainingCount = task.Count;
            IsUnknownMode = task.IsUnknownMode;
        }

        public bool IsUnknownMode
        {
            get => _isUnknownMode;

            set
            {
                _isUnknownMode = value; 
                OnUnknownModeChanged?.Invoke(value);
            }
        }

        public Task Clone()
        {
            // A clone is rebuilt from the base fields, so its RemainingCount starts again at Count
            // and it carries no handlers.
            return new Task(new LevelTask(TaskId, SubType, Count, OriginalKey, Nearly, IsUnknownMode));
        }

        public override string GetSpriteName()
        {
            return IsUnknownMode ? "task_unknown" : base.GetSpriteName();
        }
    }
}
