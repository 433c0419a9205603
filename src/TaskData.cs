using System;
using System.Collections.Generic;
using LevelLoading;
using UnityEngine;
using Game.Task;

/// <summary>
/// Star score thresholds, move limit and goals of a level, filled in by Read.
/// </summary>
public class TaskData
{
    public int Bronze;
    public int Silver;
    public int Gold;
    public int Moves;
    /// <summary>
    /// Null until Read runs, so ContainsTarget and GetTarget throw NullReferenceException before
    /// that.
    /// </summary>
    public List<LevelTarget> Targets;

    public TaskData()
    {
    }

    public bool ContainsTarget(TaskType type)
    {
        foreach (var target in Targets)
        {
            if (target.Type == type)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the first match in Read's sorted order. When a type has both an any-colour goal and
    /// per-colour goals, the one with the largest Quantity comes back. Gives null when nothing
    /// matches.
    /// </summary>
    public LevelTarget GetTarget(TaskType type)
    {
        foreach (var target in Targets)
        {
            if (target.Type == type)
            {
                return target;
            }
        }

        return null;
    }

    /// <summary>
    /// Only counts above zero become targets, and zero or negative entries are skipped. Any-colour
    /// goals have Color None. level.targets must be non-null.
    /// </summary>
    public void Read(Level level)
    {
        Bronze = level.bronze;
        Silver = level.silver;
        Gold = level.gold;
        Moves = level.moves;

        // The targets are read from the level file by LevelLoading.Targets, largest quantity
        // first. They are copied, since the level stays cached. A stone eater on the field hides
        // them all until it shows them one by one.
        Targets = level.targets.GetTargets().ConvertAll(target => target.Clone());
        Targets.ForEach(target => target.IsUnknownMode = level.targets.IsUnknownMode);
    }

    /// <summary>
    /// Index order used by every per-colour target array.
    /// </summary>
    private ItemColor GetColorFromIndex(int index)
    {
        switch (index)
        {
            case 0:
                return ItemColor.Blue;
            case 1:
                return ItemColor.Green;
            case 2:
                return ItemColor.White;
            case 3:
                return ItemColor.Purple;
            case 4:
                return ItemColor.Red;
            case 5:
                return ItemColor.Orange;
            default:
                return ItemColor.None;
        }
    }
}
