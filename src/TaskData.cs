using System;
using System.Collections.Generic;
using LevelLoading;
using LevelLoading.Targets;
using UnityEngine;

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
    /// per-colour goals, the one with the smallest Quantity comes back. Gives null when nothing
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
    /// Only counts above zero become targets, and zero or negative entries are skipped. Per-colour
    /// arrays map index to colour through GetColorFromIndex. Any-colour goals leave Color at its
    /// default. level.targets and all its arrays and collections must be non-null.
    /// </summary>
    public void Read(Level level)
    {
        Bronze = level.bronze;
        Silver = level.silver;
        Gold = level.gold;
        Moves = level.moves;

        Targets = new List<LevelTarget>();

        // Index 0 is Blue, 2 is White and 5 is Orange. Indices past 5 give ItemColor.None.
        for (var i = 0; i < level.targets.Tiles.Length; i++)
        {
            if (level.targets.Tiles[i] > 0)
            {
                var levelTarget = new LevelTarget
                {
                    Type = TaskType.Tile,
                    Color = GetColorFromIndex(i),
                    Quantity = level.targets.Tiles[i],
                };
                Targets.Add(levelTarget);
            }
        }

        // Cat and medallion goals carry their subtype instead of a colour.
        foreach (var targetCatData in level.targets.Cats)
        {
            if (targetCatData.Value > 0)
            {
                var catLevelTarget = new CatLevelTarget
                {
                    Type = TaskType.Cats,
                    Quantity = targetCatData.Value,
                    CatType = targetCatData.Type,
                };
                Targets.Add(catLevelTarget);
            }
        }

        foreach (var targetMedallionData in level.targets.Medallions)
        {
            if (targetMedallionData.Value > 0)
            {
                var medallionLevelTarget = new MedallionLevelTarget
                {
                    Type = TaskType.Medallion,
                    Quantity = targetMedallionData.Value,
                    MedallionType = targetMedallionData.Type,
                };
                Targets.Add(medallionLevelTarget);
            }
        }

        // An any-colour goal and per-colour goals of the same type are kept as separate targets.
        if (level.targets.OwlsAny > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.Owl,
                Quantity = level.targets.OwlsAny
            };
            Targets.Add(levelTarget);
        }

        for (var i = 0; i < level.targets.Owls.Length; i++)
        {
            if (level.targets.Owls[i] > 0)
            {
                var levelTarget = new LevelTarget
                {
                    Type = TaskType.Owl,
                    Color = GetColorFromIndex(i),
                    Quantity = level.targets.Owls[i],
                };
                Targets.Add(levelTarget);
            }
        }

        if (level.targets.BombsAny > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.Bomb,
                Quantity = level.targets.BombsAny
            };
            Targets.Add(levelTarget);
        }

        for (var i = 0; i < level.targets.Bombs.Length; i++)
        {
            if (level.targets.Bombs[i] > 0)
            {
                var levelTarget = new LevelTarget
                {
                    Type = TaskType.Bomb,
                    Color = GetColorFromIndex(i),
                    Quantity = level.targets.Bombs[i],
                };
                Targets.Add(levelTarget);
            }
        }

        if (level.targets.Bugs > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.Bug,
                Quantity = level.targets.Bugs
            };
            Targets.Add(levelTarget);
        }

        if (level.targets.Sand > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.Sand,
                Quantity = level.targets.Sand
            };
            Targets.Add(levelTarget);
        }

        if (level.targets.Clover > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.Clover,
                Quantity = level.targets.Clover
            };
            Targets.Add(levelTarget);
        }

        if (level.targets.Totem > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.Totem,
                Quantity = level.targets.Totem
            };
            Targets.Add(levelTarget);
        }

        if (level.targets.Runes > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.Rune,
                Quantity = level.targets.Runes
            };
            Targets.Add(levelTarget);
        }

        if (level.targets.Plates > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.Plate,
                Quantity = level.targets.Plates
            };
            Targets.Add(levelTarget);
        }

        if (level.targets.DownItems > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.DownItem,
                Quantity = level.targets.DownItems
            };
            Targets.Add(levelTarget);
        }

        if (level.targets.SpiritsAny > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.Spirit,
                Quantity = level.targets.SpiritsAny
            };
            Targets.Add(levelTarget);
        }

        for (var i = 0; i < level.targets.Spirits.Length; i++)
        {
            if (level.targets.Spirits[i] > 0)
            {
                var levelTarget = new LevelTarget
                {
                    Type = TaskType.Spirit,
                    Color = GetColorFromIndex(i),
                    Quantity = level.targets.Spirits[i],
                };
                Targets.Add(levelTarget);
            }
        }

        if (level.targets.ParrotsAny > 0)
        {
            var levelTarget = new LevelTarget
            {
                Type = TaskType.Parrot,
                Quantity = level.targets.ParrotsAny
            };
            Targets.Add(levelTarget);
        }

        for (var i = 0; i < level.targets.Parrots.Length; i++)
        {
            if (level.targets.Parrots[i] > 0)
            {
                var levelTarget = new LevelTarget
                {
                    Type = TaskType.Parrot,
                    Color = GetColorFromIndex(i),
                    Quantity = level.targets.Parrots[i],
                };
                Targets.Add(levelTarget);
            }
        }

        // Sorts ascending by Quantity, so quantities 5, 2, 8 become 2, 5, 8. The subtraction
        // cannot overflow because every quantity is positive. List.Sort is not stable, so targets
        // with equal quantities may change order.
        Targets.Sort((t1, t2) => t1.Quantity - t2.Quantity);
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
