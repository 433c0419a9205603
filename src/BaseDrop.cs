using UnityEngine;

public abstract class BaseItemData
{
    public ItemType ItemType;
}

/// <summary>
/// Quantity 0 means no limit and sets IsInfinity.
/// </summary>
public class BaseLevelDropData
{
    public int Quantity; //max count of item on level
    public int MaxOnField; //max count of current item on field
    public int Period; //creation period in move
    
    public bool[] TargetInputs;
    public int OnFieldItems; //count of items on field now

    public bool IsInfinity;

    public BaseLevelDropData(LevelLoading.BaseDrop drop)
    {
        // Always 9 slots. Read copies drop.targetInputs into it, which must not be longer.
        TargetInputs = new bool[9];
        Read(drop);
    }

    public virtual bool Read(LevelLoading.BaseDrop drop)
    {
        // A disabled drop leaves every field at its default and returns false.
        if (!drop.ability)
        {
            return false;
        }

        Period = drop.step;
        Quantity = drop.max;
        IsInfinity = Quantity == 0;
        MaxOnField = drop.maxOnField;
        for (int i = 0; i < drop.targetInputs.Length; i++)
        {
            TargetInputs[i] = drop.targetInputs[i];
        }

        return true;
    }
}
