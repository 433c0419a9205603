/*
 * Describes a purchasable bundle. The constructor takes price before priceWithoutDiscount and
 * count last, which differs from the field order.
 */
namespace Bonuses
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
