/*
 * Keeps per-type bonus counts in an encrypted PlayerPrefs data holder and sells bonuses for coins.
 * Fixed price and package tables define the costs. IncreaseBonusCount, DecreaseBonusCount and
 * BuyPackage change counts and save at once, while UseBonusForCoins and BuyPackage charge the
 * coins controller and publish UserBoughtBonus. Initialize runs a one-time move of the Single,
 * Line and Mixer counts from UserDataHolder into the new storage.
 */
using System.Collections.Generic;
using Mitaro.TreasureHunters.Bonuses.Events;
using Mitaro.TreasureHunters.Coins;
using Zenject;

namespace Mitaro.TreasureHunters.Bonuses
{
    public class BonusesController : IBonusesController, IInitializable
    {
        /// <summary>
        /// Coin price of one bonus of each type; GetBonusPrice throws KeyNotFoundException for any
        /// type missing here.
        /// </summary>
        private static Dictionary<BonusType, int> PRICES = new Dictionary<BonusType, int>()
        {
            {BonusType.Single, 500},
            {BonusType.Line, 400},
            {BonusType.Mixer, 300},
            {BonusType.CrossLines, 600},
            {BonusType.Rhombus, 900}
        };

        /// <summary>
        /// Static initializers run in declaration order, so PRICES must stay above this table,
        /// whose single-item entries read it. The nine-packs are discounted: Single9 costs 3000
        /// against 9 × 500 = 4500 bought singly, while each three-pack costs exactly three singles.
        /// </summary>
        private static Dictionary<BonusPackageType, BonusPackageData> PACKAGES = new Dictionary<BonusPackageType, BonusPackageData>()
        {
            {
                BonusPackageType.Single3, new BonusPackageData(BonusType.Single, 1500, 1500, 3)
            },
            {
                BonusPackageType.Single9, new BonusPackageData(BonusType.Single, 3000, 4500, 9)
            },
            {
                BonusPackageType.Line3, new BonusPackageData(BonusType.Line, 1200, 1200, 3)
            },
            {
                BonusPackageType.Line9, new BonusPackageData(BonusType.Line, 2400, 3600, 9)
            },
            {
                BonusPackageType.Mixer3, new BonusPackageData(BonusType.Mixer, 900, 900, 3)
            },
            {
                BonusPackageType.Mixer9, new BonusPackageData(BonusType.Mixer, 1800, 2700, 9)
            },
            { 
                BonusPackageType.Single1, new BonusPackageData(BonusType.Single, PRICES[BonusType.Single], PRICES[BonusType.Single], 1)
            },
            {
                BonusPackageType.Line1, new BonusPackageData(BonusType.Line, PRICES[BonusType.Line], PRICES[BonusType.Line], 1)
            },
            {
                BonusPackageType.Mixer1, new BonusPackageData(BonusType.Mixer, PRICES[BonusType.Mixer], PRICES[BonusType.Mixer], 1)
            },
            {
                BonusPackageType.CrossLines1, new BonusPackageData(BonusType.CrossLines, PRICES[BonusType.CrossLines], PRICES[BonusType.CrossLines], 1)
            },
            {
                BonusPackageType.Rhombus1, new BonusPackageData(BonusType.Rhombus, PRICES[BonusType.Rhombus], PRICES[BonusType.Rhombus], 1)
            },
        };

        private readonly PlayerPrefsDataHolder<BonusesData> _dataHolder;
        private readonly ICoinsController _coinsController;

        public BonusesController(PlayerPrefsDataHolder<BonusesData> dataHolder, ICoinsController coinsController)
        {
            _dataHolder = dataHolder;
            _coinsController = coinsController;
        }
        
        public void Initialize()
        {
            // IsDataTransferred makes the migration run once; on a second run the Adds would throw
            // because the keys would already exist.
            if (!_dataHolder.Data.IsDataTransferred)
            {
                _dataHolder.Data.IsDataTransferred = true;
                
                _dataHolder.Data.Bonuses.Add(BonusType.Single, new BonusesData.BonusData(UserDataHolder.GetBonus(BonusType.Single)));
                _dataHolder.Data.Bonuses.Add(BonusType.Line, new BonusesData.BonusData(UserDataHolder.GetBonus(BonusType.Line)));
                _dataHolder.Data.Bonuses.Add(BonusType.Mixer, new BonusesData.BonusData(UserDataHolder.GetBonus(BonusType.Mixer)));
                
                _dataHolder.WriteData();
            }
        }

        /// <summary>
        /// Types that were never stored count as zero.
        /// </summary>
        public int GetBonusCount(BonusType bonusType)
        {
            if (!_dataHolder.Data.Bonuses.ContainsKey(bonusType))
                return 0;

            return _dataHolder.Data.Bonuses[bonusType].Count;
        }

        public void IncreaseBonusCount(BonusType bonusType, int count)
        {
            // Creates a zero entry on first use, so any BonusType can be increased.
            if (!_dataHolder.Data.Bonuses.ContainsKey(bonusType))
                _dataHolder.Data.Bonuses.Add(bonusType, new BonusesData.BonusData());

            _dataHolder.Data.Bonuses[bonusType].Count += count;
            _dataHolder.WriteData();
        }

        public void DecreaseBonusCount(BonusType bonusType)
        {
            // A type with no entry is left untouched and nothing is saved.
            if (!_dataHolder.Data.Bonuses.ContainsKey(bonusType))
                return;

            _dataHolder.Data.Bonuses[bonusType].Count -= 1;
            _dataHolder.WriteData();
        }

        /// <summary>
        /// Sums the counts of the listed types, and a null list gives 0. A type listed twice is
        /// counted twice: [Single, Single] with 2 stored gives 4.
        /// </summary>
        public int GetBonusesCount(List<BonusType> bonusTypes)
        {
            if (bonusTypes == null)
                return 0;

            var result = 0;
            bonusTypes.ForEach(c => result += GetBonusCount(c));
            return result;
        }

        public int GetBonusPrice(BonusType bonusType)
        {
            return PRICES[bonusType];
        }
        
        /// <summary>
        /// Charges the bonus price in coins without touching the stored count.
        /// </summary>
        public void UseBonusForCoins(BonusType bonusType)
        {
            _coinsController.DecreaseCoinsCount(GetBonusPrice(bonusType));
            EventPublisher.Publish(new UserBoughtBonus());
        }
        
        /// <summary>
        /// Adds the package's Count, then charges its discounted Price rather than
        /// PriceWithoutDiscount: Line9 adds 9 Line bonuses for 2400 coins. An unknown package type
        /// throws from the dictionary lookup.
        /// </summary>
        public void BuyPackage(BonusPackageType packageType)
        {
            var bonusPackageData = PACKAGES[packageType];
            IncreaseBonusCount(bonusPackageData.BonusType, bonusPackageData.Count);
            _dataHolder.WriteData();
            
            _coinsController.DecreaseCoinsCount(bonusPackageData.Price);
            
            EventPublisher.Publish(new UserBoughtBonus());
        }

        public BonusPackageData GetPackageData(BonusPackageType packageType)
        {
            return PACKAGES[packageType];
        }
    }
    
    /// <summary>
    /// Binds the controller by its interfaces, and the generic PlayerPrefs holder for BonusesData,
    /// as singletons.
    /// </summary>
    public class BonusesInstaller : MonoInstaller
    {
        public override void InstallBindings()
        {
            Container.BindAllInterfacesToSingle<BonusesController>();
            Container.Bind<PlayerPrefsDataHolder<BonusesData>>().ToSingle();
        }
    }
}
