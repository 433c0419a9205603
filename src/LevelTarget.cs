using System;
using LevelLoading;
using Game.Task;

/// <summary>
/// One level goal: a task type, an optional colour and a quantity.
/// </summary>
public class LevelTarget
{
    public TaskType Type;
    public ItemColor Color;
    public int Quantity;
    public string SubType;
    public string Key;
    public float Nearly = -1;
    public Action<bool> OnUnknownModeChanged;

    private bool _isUnknownMode;

    /// <summary>
    /// A stone eater hides the targets until it shows them; each change is told to
    /// OnUnknownModeChanged, so the task panel can show the target.
    /// </summary>
    public bool IsUnknownMode
    {
        get { return _isUnknownMode; }
        set
        {
            _isUnknownMode = value;
            if (OnUnknownModeChanged != null)
            {
                OnUnknownModeChanged(value);
            }
        }
    }

    /// <summary>
    /// Only Type is set; Color stays at its enum default.
    /// </summary>
    public LevelTarget()
    {
        Type = TaskType.None;
    }

    /// <summary>
    /// A target as read from the level file: subType names the colour (ItemColor), key is the
    /// level file's key of the target.
    /// </summary>
    public LevelTarget(TaskType type, string subType, int quantity, string key, float nearly, bool isUnknownMode)
    {
        Type = type;
        SubType = subType;
        Enum.TryParse(subType, out Color);
        Quantity = quantity;
        Key = key;
        Nearly = nearly;
        IsUnknownMode = isUnknownMode;
    }

    /// <summary>
    /// Cats and Medallion targets carry their subtype in their own classes.
    /// </summary>
    public static LevelTarget Create(TaskType type, string subType, int quantity, string key, float nearly, bool isUnknownMode)
    {
        switch (type)
        {
            case TaskType.Cats:
                return new CatLevelTarget(type, subType, quantity, key, nearly, isUnknownMode);
            case TaskType.Medallion:
                return new MedallionLevelTarget(type, subType, quantity, key, nearly, isUnknownMode);
            default:
                return new LevelTarget(type, subType, quantity, key, nearly, isUnknownMode);
        }
    }

    /// <summary>
    /// Copies the fields of LevelTarget into a clone.
    /// </summary>
    protected LevelTarget CopyTo(LevelTarget levelTarget)
    {
        levelTarget.SubType = SubType;
        levelTarget.Key = Key;
        levelTarget.Nearly = Nearly;
        levelTarget.IsUnknownMode = IsUnknownMode;
        return levelTarget;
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

        return CopyTo(levelTarget);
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

    public CatLevelTarget(TaskType type, string subType, int quantity, string key, float nearly, bool isUnknownMode)
        : base(type, subType, quantity, key, nearly, isUnknownMode)
    {
        Enum.TryParse(subType, out CatType);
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

        return CopyTo(levelTarget);
    }
}

public class MedallionLevelTarget : LevelTarget
{
    public MedallionType MedallionType;

    public MedallionLevelTarget()
    {
    }

    public MedallionLevelTarget(TaskType type, string subType, int quantity, string key, float nearly, bool isUnknownMode)
        : base(type, subType, quantity, key, nearly, isUnknownMode)
    {
        Enum.TryParse(subType, out MedallionType);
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

        return CopyTo(levelTarget);
    }
}
