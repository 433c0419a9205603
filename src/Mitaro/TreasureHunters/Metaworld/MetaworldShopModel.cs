/*
 * Fixed catalogue for the metaworld shop. For each of four products it gives a bundle of reward
 * types with amounts, and a crystal price; MetaworldShopController.Buy reads both.
 */
using System.Collections.Generic;
using Rewards;

namespace Metaworld
{
    public class MetaworldShopModel
    {
        /// <summary>
        /// Keyed by shop type, and each key here must also appear in Prices, because Buy indexes
        /// both. Product3 and Product4 give the same 48 unlimited lives and differ only in coins,
        /// 4000 against 7000.
        /// </summary>
        public Dictionary<MetaworldShopType, Dictionary<RewardType, int>> Rewards =
            new Dictionary<MetaworldShopType, Dictionary<RewardType, int>>
            {
                {MetaworldShopType.Product1, new Dictionary<RewardType, int>
                    {
                        {RewardType.CrossLinesBonus, 2},
                        {RewardType.RhombusBonus, 2},
                    }
                },
                {MetaworldShopType.Product2, new Dictionary<RewardType, int>
                    {
                        {RewardType.SingleBonus, 2},
                        {RewardType.LineBonus, 2},
                        {RewardType.MixerBonus, 2},
                    }
                },
                {MetaworldShopType.Product3, new Dictionary<RewardType, int>
                    {
                        {RewardType.Coins, 4000},
                        {RewardType.UnlimitedLives, 48},
                    }
                },
                {MetaworldShopType.Product4, new Dictionary<RewardType, int>
                    {
                        {RewardType.Coins, 7000},
                        {RewardType.UnlimitedLives, 48},
                    }
                }
            };

        /// <summary>
        /// Crystal cost per product; e.g. Buy refuses Product4 when IsEnoughCrystals(20) returns
        /// false, and otherwise deducts 20.
        /// </summary>
        public Dictionary<MetaworldShopType, int> Prices = new Dictionary<MetaworldShopType, int>
        {
            {MetaworldShopType.Product1, 2},
            {MetaworldShopType.Product2, 5},
            {MetaworldShopType.Product3, 12},
            {MetaworldShopType.Product4, 20},
        };
    }
}
