/*
 * Per-bonus inventory: counts are read per id or summed over a list of ids, raised by any amount
 * but lowered only one per call; prices are read per bonus, packages are bought and described by
 * type, and UseBonusForCoins spends coins on a bonus.
 */
using System.Collections.Generic;
using Scenes.Match3.Bonuses;

namespace Bonuses
{
    public interface IBonusesHolder
    {
        int GetBonusCount(BonusId bonusId);
        void IncreaseBonusCount(BonusId bonusId, int count);
        void DecreaseBonusCount(BonusId bonusId);
        int GetBonusesCount(List<BonusId> bonusTypes);
        int GetBonusPrice(BonusId bonusId);
        void BuyPackage(BonusPackageType packageType);
        BonusPackageData GetPackageData(BonusPackageType packageType);
        void UseBonusForCoins(BonusId bonusId);
    }
}
