/*
 * Fills the medallion drop chance table from the level's drop data. ReadChances runs the base
 * reading. Then, if the drop is a FactorsDrop, it adds one chance for each of the three medallion
 * types, read from the factors keyed cookie_1, cookie_2 and cookie_3.
 */
using LevelLoading;
using UnityEngine;

public class MedallionDropGenerationData : FactorItemGenerationData<MedallionType>
{
    public MedallionDropGenerationData(BaseDrop drop) : base(drop)
    {
    }

    public override bool Read(BaseDrop drop)
    {
        return base.Read(drop);
    }

    protected override void ReadChances(BaseDrop drop)
    {
        base.ReadChances(drop);

        var factors = drop as FactorsDrop;
        if (factors != null)
        {
            AddChance(MedallionType.Circle, "cookie_1", factors);
            AddChance(MedallionType.Square, "cookie_2", factors);
            AddChance(MedallionType.Triangle, "cookie_3", factors);
        }
        else
        {
            // Any other drop type gets no medallion chances, only this error log.
            Debug.LogError("cannot find chances for bag drop");
        }
    }

    private void AddChance(MedallionType medallionType, string value, FactorsDrop drop)
    {
        var chance = ReadChance(drop.factors, value);
        Chances.Add(medallionType, new ChanceData(chance));
    }
}
