using System;
using Match3.Models.Seasons.Levels.Tasks;
using Scenes.Match3.Tasks;

namespace Match3.Tasks
{
    /// <summary>
    /// A level goal while the level is played: its target count and what is still left of it. In
    /// unknown mode (a stone eater hides the goals) the panel shows no count, and the icon that
    /// shows the task is told when the mode changes.
    /// </summary>
    public class CurrentTask
    {
        public readonly TaskId TaskId;
        public readonly string SubType;
        public readonly string OriginalKey;
        public readonly int Count;

        public int RemainingCount;

        public Action<bool> OnUnknownModeChanged;

        private bool _isUnknownMode;

        public CurrentTask(LevelTask levelTask)
        {
            TaskId = levelTask.TaskId;
            SubType = levelTask.SubType;
            OriginalKey = levelTask.OriginalKey;
            Count = levelTask.Count;
            RemainingCount = levelTask.Count;
            _isUnknownMode = levelTask.IsUnknownMode;
        }

        private CurrentTask(CurrentTask task)
        {
            TaskId = task.TaskId;
            SubType = task.SubType;
            OriginalKey = task.OriginalKey;
            Count = task.Count;
            RemainingCount = task.RemainingCount;
            _isUnknownMode = task._isUnknownMode;
        }

        public int Max
        {
            get { return Count; }
        }

        public bool IsUnknownMode
        {
            get { return _isUnknownMode; }
            set
            {
                if (_isUnknownMode == value)
                    return;

                _isUnknownMode = value;
                if (OnUnknownModeChanged != null)
                    OnUnknownModeChanged(value);
            }
        }

        /// <summary>
        /// A copy with the same counts and mode and no listener of its mode.
        /// </summary>
        public CurrentTask Clone()
        {
            return new CurrentTask(this);
        }

        /// <summary>
        /// "task_unknown" in unknown mode, else "task_" and the task in snake case, with the
        /// subtype after it: e.g. "task_down_item", "task_tile_red".
        /// </summary>
        public string GetSpriteName()
        {
            return IsUnknownMode ? "task_unknown" : LevelTask.GetSpriteName(TaskId, SubType);
        }
    }
}
