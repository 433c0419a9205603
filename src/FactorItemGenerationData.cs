/*
 * Holds a weight for each item key and lays the positive weights end to end over [0, _maxRange)
 * for weighted random picks. Read chains the base drop fields, the ReadChances hook for
 * subclasses, then DetectChances. Because the BaseLevelDropData constructor calls Read, all of
 * this runs during construction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JsonObject;
using UnityEngine;
using Object = System.Object;
using Game;

public class FactorItemGenerationData<T> : BaseLevelDropData
{
	public Dictionary<T, ChanceData> Chances = new Dictionary<T, ChanceData>();
	[SerializeField] protected float _maxRange;

	public FactorItemGenerationData(LevelLoading.BaseDrop drop) : base(drop)
	{
	}

	public override bool Read(LevelLoading.BaseDrop drop)
	{
		bool isRead = base.Read(drop);
		ReadChances(drop);
		DetectChances();
		return isRead;
	}
	
	/// <summary>
	/// A missing key gives 0, so that entry gets no range and is never picked.
	/// </summary>
	protected float ReadChance(List<LevelLoading.FactorsDrop.FactorData> input, string key)
	{
		var fd = input.FirstOrDefault(c => c.Key == key);
		if (fd != null)
		{
			return fd.Value;
		}

		return 0;
	}

    protected virtual void ReadChances(LevelLoading.BaseDrop drop)
    {
    }

    /// <summary>
    /// Weights 2, 0 and 3 give [0,2), a skip, then [2,5), with _maxRange 5. Skipped entries keep -1
    /// bounds.
    /// </summary>
    protected void DetectChances()
    {
	    _maxRange = 0;
	    foreach (var chance in Chances)
	    {
		    if (chance.Value.Chance <= 0)
		    {
			    continue;
		    }

		    chance.Value.MinValue = _maxRange;
		    chance.Value.MaxValue = _maxRange+chance.Value.Chance;
		    _maxRange = chance.Value.MaxValue;
	    }
    }

    /// <summary>
    /// Falls back to default(T) when no range matches, such as when all weights are zero.
    /// </summary>
    public virtual T GetRandomizedItem()
    {
	    float value = UnityEngine.Random.Range(0f, _maxRange);
	    foreach (var chance in Chances)
	    {
		    if (chance.Value.MaxValue < 0 || chance.Value.MinValue < 0)
		    {
			    continue;
		    }
		    if (value >= chance.Value.MinValue && value < chance.Value.MaxValue)
		    {
			    return chance.Key;
		    }
	    }

	    return default(T);
    }

    public class ChanceData
    {
	    public float Chance;
	    public float MinValue = -1;
	    public float MaxValue = -1;

	    public ChanceData(float chance)
	    {
		    Chance = chance;
	    }
    }
}
