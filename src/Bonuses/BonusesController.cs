/*
 * Tracks how many of each bonus type the player owns, in a PlayerPrefs-backed record, and sells
 * bonuses for coins either singly or in fixed packages. IncreaseBonusCount and DecreaseBonusCount
 * write the record right away. Purchases deduct coins through ICoinsController and publish
 * UserBoughtBonus. Initialize copies legacy counts into the record once.
 */
using System.Collections.Generic;
using Coins;
using UnityEngine;
using Bonuses.Events;
using JsonObject;
using Zenject;
using Currency;

namespace Bonuses
{
    public class BonusesController : IBonusesController, IInitializable
    {
        private readonly PlayerPrefsDataHolder<BonusesData> _dataHolder;
        private readonly ICoinsController _coinsController;

        /// <summary>
        /// Coin cost of one bonus of each type; a type not listed here makes GetBonusPrice throw
        /// KeyNotFoundException.
        /// </summary>
        private static Dictionary<BonusType, int> PRICES = new Dictionary<BonusType, int>()
        {
            {BonusType.Single, 500},
            {BonusType.Line, 400},
            {BonusType.Mixer, 300},
            {BonusType.CrossLines, 600},
            {BonusType.Rhombus, 900},
        };

        /// <summary>
        /// Must stay declared after PRICES, because static initializers run in text order and the
        /// single-item packages read PRICES. Nine-packs are discounted against nine singles:
        /// Single9 costs 3000 against 9 × 500 = 4500. Three-packs carry no discount.
        /// </summary>
        private static Dictionary<BonusPackageType, BonusPackageData> PACKAGES = new Dictionary<BonusPackageType, BonusPackageData>()
        {
            {BonusPackageType.Single3, new BonusPackageData(BonusType.Single, 1500, 1500, 3)},
            {BonusPackageType.Single9, new BonusPackageData(BonusType.Single, 3000, 4500, 9)},
            {BonusPackageType.Line3, new BonusPackageData(BonusType.Line, 1200, 1200, 3)},
            {BonusPackageType.Line9, new BonusPackageData(BonusType.Line, 2400, 3600, 9)},
            {BonusPackageType.Mixer3, new BonusPackageData(BonusType.Mixer, 900, 900, 3)},
            {BonusPackageType.Mixer9, new BonusPackageData(BonusType.Mixer, 1800, 2700, 9)},
            {BonusPackageType.Single1, new BonusPackageData(BonusType.Single, PRICES[BonusType.Single], PRICES[BonusType.Single], 1)},
            {BonusPackageType.Line1, new BonusPackageData(BonusType.Line, PRICES[BonusType.Line], PRICES[BonusType.Line], 1)},
            {BonusPackageType.Mixer1, new BonusPackageData(BonusType.Mixer, PRICES[BonusType.Mixer], PRICES[BonusType.Mixer], 1)},
            {BonusPackageType.CrossLines1, new BonusPackageData(BonusType.CrossLines, PRICES[BonusType.CrossLines], PRICES[BonusType.CrossLines], 1)},
            {BonusPackageType.Rhombus1, new BonusPackageData(BonusType.Rhombus, PRICES[BonusType.Rhombus], PRICES[BonusType.Rhombus], 1)},
        };

        public BonusesController(PlayerPrefsDataHolder<BonusesData> dataHolder, ICoinsController coinsController)
        {
            _dataHolder = dataHolder;
            _coinsController = coinsController;
        }

        public void Initialize()
        {
            // Runs once per saved record. The flag is set, the Single, Line and Mixer counts from
            // UserDataHolder are added, and the record is written, so later starts skip the copy.
            if (!_dataHolder.Data.IsDataTransferred)
            {
                _dataHolder.Data.IsDataTransferred = true;
                _dataHolder.Data.Bonuses.Add(BonusType.Single, new BonusesData.BonusData(UserDataHolder.GetBonus(BonusType.Single)));
                _dataHolder.Data.Bonuses.Add(BonusType.Line, new BonusesData.BonusData(UserDataHolder.GetBonus(BonusType.Line)));
                _dataHolder.Data.Bonuses.Add(BonusType.Mixer, new BonusesData.BonusData(UserDataHolder.GetBonus(BonusType.Mixer)));
                _dataHolder.WriteData();
            }
        }

        public int GetBonusCount(BonusType bonusType)
        {
            // A type never stored counts as 0.
            if (!_dataHolder.Data.Bonuses.ContainsKey(bonusType))
            {
                return 0;
            }

            return _dataHolder.Data.Bonuses[bonusType].Count;
        }

        public void IncreaseBonusCount(BonusType bonusType, int count)
        {
            if (!_dataHolder.Data.Bonuses.ContainsKey(bonusType))
            {
                // A new type starts at 0 before the count is added, so a first purchase of 3 Line
                // gives 3.
                _dataHolder.Data.Bonuses.Add(bonusType, new BonusesData.BonusData());
            }
            _dataHolder.Data.Bonuses[bonusType].Count += count;
            _dataHolder.WriteData();

        }

        public void DecreaseBonusCount(BonusType bonusType)
        {
            if (!_dataHolder.Data.Bonuses.ContainsKey(bonusType))
            {
                // Unknown types are left alone; otherwise the count drops by exactly one and is
                // saved.
                return;
            }
            _dataHolder.Data.Bonuses[bonusType].Count--;
            _dataHolder.WriteData();
        }

        public int GetBonusesCount(List<BonusType> bonusTypes)
        {
            if (bonusTypes == null)
            {
                return 0;
            }

            int result = 0;
            bonusTypes.ForEach(c => result += GetBonusCount(c));
            return result;
        }

        public int GetBonusPrice(BonusType bonusType)
        {
            return PRICES[bonusType];
        }

        public void UseBonusForCoins(BonusType bonusType)
        {
            // Only coins change here; this method does not touch the bonus count.
            _coinsController.DecreaseCoinsCount(GetBonusPrice(bonusType));
            EventPublisher.Publish(new UserBoughtBonus());
        }

        public void BuyPackage(BonusPackageType packageType)
        {
            var package = PACKAGES[packageType];
            // Line9, for example, adds 9 Line bonuses and takes 2400 coins.
            IncreaseBonusCount(package.BonusType, package.Count);
            _dataHolder.WriteData();
            _coinsController.DecreaseCoinsCount(package.Price);
            EventPublisher.Publish(new UserBoughtBonus());
        }

        public BonusPackageData GetPackageData(BonusPackageType packageType)
        {
            return PACKAGES[packageType];
        }
    }
}
