/*
 * Per-type bonus counts, prices and package purchases. DecreaseBonusCount takes no amount, unlike
 * IncreaseBonusCount. GetBonusesCount takes a list of types and returns a single int.
 */
namespace Bonuses
{
    public interface IBonusesController
    {
        int GetBonusCount(BonusType bonusType);
        void IncreaseBonusCount(BonusType bonusType, int count);
        void DecreaseBonusCount(BonusType bonusType);
        int GetBonusesCount(System.Collections.Generic.List<BonusType> bonusTypes);
        int GetBonusPrice(BonusType bonusType);
        void BuyPackage(BonusPackageType packageType);
        BonusPackageData GetPackageData(BonusPackageType packageType);
        void UseBonusForCoins(BonusType bonusType);
    }
}
