/*
 * Tracks a level's tasks and ends the level. Tasks are read in full or by TaskId, changed by
 * adding to a count, setting a count by index, or completing, and checked against a BaseItem
 * through CheckTaskForItem. Queries return a task's progress as a float by index, completion per
 * id or overall, whether an id is in play (optionally false once complete), and difficulty;
 * WinGame and LoseGame end the level, the latter with a LevelLoseContext.
 */
using System.Collections.Generic;
using Scenes.Match3.Tasks;
using UnityEngine;
using Windows_Legacy.LevelDefeat;

namespace Game_Legacy.Tasks
{
    public interface ITasksManager
    {
        bool IsWin { get; }
        List<Task> Tasks { get; }
        List<Task> GetTasks(TaskId taskId);
        void CheckTaskForItem(BaseItem item);
        void FixParentPosition(Vector3 position);
        void WinGame();
        void LoseGame(LevelLoseContext callReason);
        void AddTaskCount(TaskId taskId, int value);
        void CompleteTask(TaskId taskId);
        bool IsInTask(TaskId taskId, bool returnFalseIfComplete);
        bool IsAllTasksComplete();
        void SetTaskCount(int index, int value);
        float GetTaskProgress(int index);
        bool IsTaskComplete(TaskId taskId);
        bool IsDifficult();
    }
}
