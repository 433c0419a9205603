/*
 * Level goals: holds the current targets, updates them for processed items, added quantities and
 * completed tasks, and ends the level with WinGame or LoseGame. Targets are addressed by TaskType
 * for most members but by index in the current list for SetTaskCount and CalculateTargetProgress.
 */
using System.Collections.Generic;
using Windows.LevelDefeat;
using UnityEngine;

namespace Game.Task
{
    public interface ITaskController
    {
        bool IsWin { get; }
        List<LevelTarget> CurrentTargets { get; }

        List<T> GetCurrentTargetsOfType<T>(TaskType taskType) where T : LevelTarget;

        void CheckTasksForItem(BaseItem item);

        void FixParentPosition(Vector3 position);

        void WinGame();

        void LoseGame(LevelLoseContext callReason);

        void AddTaskQuantity(TaskType taskType, int value);

        void CompleteTask(TaskType taskType);

        bool IsInTask(TaskType taskType, bool returnFalseIfComplete);

        bool IsAllTargetsCompleted();

        void SetTaskCount(int index, int value);

        float CalculateTargetProgress(int index);
    }
}
