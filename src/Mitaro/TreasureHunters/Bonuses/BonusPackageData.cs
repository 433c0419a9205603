/*
 * Describes a purchasable bundle: which bonus it holds, how many, the price charged and the price
 * without discount.
 */
namespace Mitaro.TreasureHunters.Bonuses
{
    public class BonusPackageData
    {
        public BonusType BonusType;
        public int Price;
        public int Count;
        public int PriceWithoutDiscount;

        public BonusPackageData(BonusType bonusType, int price, int priceWithoutDiscount, int count)
        {
            BonusType = bonusType;
            Price = price;
            Count = count;
            PriceWithoutDiscount = priceWithoutDiscount;
        }
    }
}
