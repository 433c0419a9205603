using System;

namespace Mitaro.TreasureHunters.Crystals
{
    /// <summary>
    /// Same contract as ICoinsController; assigning OnCrystalsChanged replaces any existing
    /// handler.
    /// </summary>
    public interface ICrystalsController
    {
		Action<int> OnCrystalsChanged { get; set; }

		int GetCrystalsCount();

		void DecreaseCrystalsCount(int count);

		void IncreaseCrystalsCount(int count);

		bool IsEnoughCrystals(int crystals);
    }
}
