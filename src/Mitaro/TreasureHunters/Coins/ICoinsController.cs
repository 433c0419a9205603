/*
 * Coin balance contract with read, add, subtract and sufficiency-check members.
 */
using System;

namespace Mitaro.TreasureHunters.Coins
{
    public interface ICoinsController
    {
        /// <summary>
        /// A settable delegate property rather than an event: assigning with = replaces any stored
        /// handler, while += keeps earlier ones.
        /// </summary>
        Action<int> OnCoinsChanged { get; set; }

        int GetCoinsCount();

        void DecreaseCoinsCount(int count);

        void IncreaseCoinsCount(int count);

        bool IsEnoughCoins(int coins);
    }
}
