/*
 * Reads chances for three down item types from a factors drop, looked up by key name, then
 * rebuilds the roll ranges so GetRandomizedItem can pick one by weight.
 */
using UnityEngine;


public class DownItemDropGenerationData : FactorItemGenerationData<DownItemType>
{
	public DownItemDropGenerationData(LevelLoading.BaseDrop drop) : base(drop)
	{
	}
	
	/// <summary>
	/// Base Read already built ranges before these entries existed, so DetectChances runs again. A
	/// second Read on one instance would throw on the duplicate dictionary keys.
	/// </summary>
	public override bool Read(LevelLoading.BaseDrop drop)
	{
		if (base.Read(drop))
		{
			var fd = drop as LevelLoading.FactorsDrop;
			if (fd != null)
			{
				AddChance(DownItemType.Binoculars, "sock", fd);
				AddChance(DownItemType.Compass, "cap", fd);
				AddChance(DownItemType.Flask, "candy", fd);
				DetectChances();
			}
			else
			{
				Debug.LogError("cannot find chances for bag drop");
			}

			return true;
		}

		return false;
	}

	private void AddChance(DownItemType downItemType, string value, LevelLoading.FactorsDrop drop)
	{
		float chance = ReadChance(drop.factors, value);
		Chances.Add(downItemType, new ChanceData(chance));
	}
}
