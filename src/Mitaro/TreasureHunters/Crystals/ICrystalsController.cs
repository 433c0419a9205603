/*
 * Crystal balance contract with the same shape as ICoinsController: count, add, subtract,
 * sufficiency check and a settable change callback.
 */
using System;

namespace Crystals
{
    public interface ICrystalsController
    {
		Action<int> OnCrystalsChanged { get; set; }

		int GetCrystalsCount();

		void DecreaseCrystalsCount(int count);

		void IncreaseCrystalsCount(int count);

		bool IsEnoughCrystals(int crystals);
    }
}
