/*
 * Reads per-color bomb chances and a bomb move count from a bomb drop, then picks a color by a
 * weighted roll over the ranges that the base class builds during construction.
 */
using System;
using UnityEngine;

public class BombDropGenerationData : FactorItemGenerationData<ItemColor> {
	public int BombMoves;

	public BombDropGenerationData(LevelLoading.BaseDrop drop) : base(drop) {
	}

	public ItemColor GetRandomizedColor()
	{
		// Weights Blue 2, Green 0 and Red 3 give Blue [0,2) and Red [2,5) with Green skipped, so a
		// roll of 4.1 picks Red.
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

		// Returned when no range matches, for example when every chance is zero and _maxRange is
		// 0.
		return ItemColor.Blue;
	}

	protected override void ReadChances(LevelLoading.BaseDrop drop) {
		var dr = drop as LevelLoading.BombDrop;
		if(dr != null)
		{
			AddChance(ItemColor.Blue, "petard_blue", dr);
			AddChance(ItemColor.Green, "petard_green", dr);
			AddChance(ItemColor.White, "petard_orange", dr);
			AddChance(ItemColor.Red, "petard_red", dr);
			AddChance(ItemColor.Orange, "petard_yellow", dr);
			AddChance(ItemColor.Purple, "petard_purple", dr);
			
			BombMoves = dr.petardMoves;
		}
		else
		{
			Debug.LogError("Cannot find chances & moves for bomb drop");
		}
	}
	
	private void AddChance(ItemColor color, string value, LevelLoading.BombDrop drop)
	{
		float chance = ReadChance(drop.factors, value);
		Chances.Add(color, new ChanceData(chance));
	}
}
