/*
 * Stock of in-game bonuses per BonusType: counts, prices, package purchases and using a bonus for
 * coins.
 */
namespace Mitaro.TreasureHunters.Bonuses
{
    public interface IBonusesController
    {
        int GetBonusCount(BonusType bonusType);

        void IncreaseBonusCount(BonusType bonusType, int count);

        void DecreaseBonusCount(BonusType bonusType);

        /// <summary>
        /// Takes a list of bonus types and returns a single int for the whole list rather than one
        /// count per type.
        /// </summary>
        int GetBonusesCount(System.Collections.Generic.List<BonusType> bonusTypes);

        int GetBonusPrice(BonusType bonusType);

        void BuyPackage(BonusPackageType packageType);

        BonusPackageData GetPackageData(BonusPackageType packageType);

        void UseBonusForCoins(BonusType bonusType);
    }
}
