/*
 * Holds per-item data for the level generator, plus drop settings copied from LevelLoading drop
 * records. Each item data class records its ItemType and, for some items, a level, cat type or
 * timer. BaseLevelDropData copies the period, limits and nine input flags from a BaseDrop.
 * BombDropGenerationData reads bomb color chances and a move count, then picks a random color from
 * those chances.
 */
using Core.Game.Helpers;
using UnityEngine;

namespace Game
{
	#region Field
	/// <summary>
	/// Subclasses set ItemType in their constructors.
	/// </summary>
	public abstract class BaseItemData
	{
		public ItemType ItemType;
	}

	#region LevelDrop

	[System.Serializable]
	public class BaseLevelDropData
	{
		public int Quantity = 0;
		public int MaxOnField = 0;
		public int Period = 0;
		public bool[] TargetInputs;

		public int OnFieldItems = 0;
		public bool IsInfinity = false;

		public BaseLevelDropData(LevelLoading.BaseDrop drop)
		{
			// Nine fixed slots; a drop with more than nine targetInputs throws in Read.
			TargetInputs = new bool[9];
			Read(drop);
		}

		/// <summary>
		/// Returns false and keeps the zero defaults when ability is off.
		/// </summary>
		public virtual bool Read(LevelLoading.BaseDrop drop)
		{
			if (drop.ability)
			{
				Period = drop.step;

				Quantity = drop.max;
				// A max of 0 means an unlimited supply.
				IsInfinity = Quantity == 0;
				MaxOnField = drop.maxOnField;

				for (int index = 0; index < drop.targetInputs.Length; index++)
					TargetInputs[index] = drop.targetInputs[index];

				return true;
			}

			return false;
		}
	}
	#endregion
	#region Bomb
	/// <summary>
	/// Описывает необходимые данные о бомбе для генератора
	/// </summary>
	public class BombData : ColoredItemData
	{
		public int Timer;
		public BombData(ItemColor color, int timer) : base(color, true)
		{
			ItemType = ItemType.Bomb;
			Timer = timer;
		}
	}
	/// <summary>
	/// Данные о настройках выпадения бомбы из input
	/// </summary>
	public class BombDropGenerationData : FactorItemGenerationData<ItemColor>
	{
		public int BombMoves;
		public BombDropGenerationData(LevelLoading.BaseDrop drop) : base(drop)
		{
		}
		public ItemColor GetRandomizedColor()
		{
			// Picks the color whose [MinValue, MaxValue) range holds the draw. Ranges with a
			// negative bound are skipped, and Blue is returned when none match.
			float randomedValue = GameRandom.Range(0, _maxRange);
			foreach (var chance in Chances)
			{
				if (chance.Value.MaxValue >= 0 && chance.Value.MinValue >= 0)
				{
					if (randomedValue >= chance.Value.MinValue && randomedValue < chance.Value.MaxValue)
						return chance.Key;
				}
			}
			return ItemColor.Blue;//если ничего не нашли
		}
		protected override void ReadChances(LevelLoading.BaseDrop drop)
		{
			// Any drop that is not a BombDrop logs an error, adds no chances and leaves BombMoves
			// at 0.
			LevelLoading.BombDrop bombDrop = drop as LevelLoading.BombDrop;
			if (bombDrop != null)
			{
				AddChance(ItemColor.Blue, "petard_blue", bombDrop);
				AddChance(ItemColor.Green, "petard_green", bombDrop);
				AddChance(ItemColor.White, "petard_orange", bombDrop);
				AddChance(ItemColor.Red, "petard_red", bombDrop);
				AddChance(ItemColor.Orange, "petard_yellow", bombDrop);
				AddChance(ItemColor.Purple, "petard_purple", bombDrop);
				this.BombMoves = bombDrop.petardMoves;
			}
			else
			{
				Debug.LogError("Cannot find chances & moves for bomb drop");
			}
		}
		private void AddChance(ItemColor color, string value, LevelLoading.BombDrop drop)
		{
			// Reads the factor stored under the given name and stores it as this color's chance.
			float currentChance = ReadChance(drop.factors, value);
			this.Chances.Add(color, new ChanceData(currentChance));
		}
	}
	#endregion
	#region Bug
	public class BugData : BaseItemData
	{
		public BugData()
		{
			ItemType = ItemType.Bug;
		}
	}
	#endregion
	#region Cat
	public class CatData : BaseItemData
	{
		public CatType CatType;
		public CatData(CatType type)
		{
			ItemType = ItemType.Cat;
			CatType = type;
		}
	}
	#endregion
	#region CatBox
	public class CatBoxData : BaseItemData
	{
		public CatBoxData()
		{
			ItemType = ItemType.CatBox;
		}
	}
	#endregion
	#region Chain
	public class ChainData : BaseItemData
	{
		/// <summary>
		/// Chain, chest and clover data carry only a type tag and a level.
		/// </summary>
		public int Level;
		public ChainData(int level)
		{
			ItemType = ItemType.Chain;
			Level = level;
		}
	}
	#endregion
	#region Chest
	public class ChestData : BaseItemData
	{
		public int Level;
		public ChestData(int level)
		{
			ItemType = ItemType.Chest;
			Level = level;
		}
	}
	#endregion
	#region Clover
	public class CloverData : BaseItemData
	{
		public int Level;
		public CloverData(int level)
		{
			ItemType = ItemType.Clover;
			Level = level;
		}
	}
	#endregion
	#endregion
}
