using System;
using LevelLoading;

/// <summary>
/// One level goal: a task type, an optional colour and a quantity.
/// </summary>
public class LevelTarget
{
    public TaskType Type;
    public ItemColor Color;
    public int Quantity;

    /// <summary>
    /// Only Type is set; Color stays at its enum default.
    /// </summary>
    public LevelTarget()
    {
        Type = TaskType.None;
    }

    /// <summary>
    /// Field-by-field copy. Subclasses override it so that their extra field survives cloning.
    /// </summary>
    public virtual LevelTarget Clone()
    {
        var levelTarget = new LevelTarget
        {
            Type = Type,
            Color = Color,
            Quantity = Quantity
        };

        return levelTarget;
    }

    /// <summary>
    /// For example "Tile(Blue): 5".
    /// </summary>
    public override string ToString()
    {
        return string.Format("{0}({1}): {2}", Type, Color, Quantity);
    }
}

public class CatLevelTarget : LevelTarget
{
    public CatType CatType;

    public CatLevelTarget()
    {
    }

    public override LevelTarget Clone()
    {
        var levelTarget = new CatLevelTarget
        {
            Type = Type,
            Color = Color,
            Quantity = Quantity,
            CatType = CatType
        };

        return levelTarget;
    }
}

public class MedallionLevelTarget : LevelTarget
{
    public MedallionType MedallionType;

    public MedallionLevelTarget()
    {
    }

    public override LevelTarget Clone()
    {
        var levelTarget = new MedallionLevelTarget
        {
            Type = Type,
            Color = Color,
            Quantity = Quantity,
            MedallionType = MedallionType
        };

        return levelTarget;
    }
}
