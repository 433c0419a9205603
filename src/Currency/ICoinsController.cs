/*
 * Coin balance access: read it, change it by an amount, check affordability, and receive an int
 * through OnCoinsChanged.
 */
using System;

namespace Currency
{
    public interface ICoinsController
    {
        Action<int> OnCoinsChanged { get; set; }
        int GetCoinsCount();
        void DecreaseCoinsCount(int count);
        void IncreaseCoinsCount(int count);
        bool IsEnoughCoins(int coins);
    }
}
