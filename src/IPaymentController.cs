/*
 * Store wrapper: TryInit starts setup and OnQueryInventorySucceded signals that the inventory is
 * ready. Purchases are requested by ShopType and announced through OnItemPurchased, and prices
 * come back as a display string, a double, a float old price and a currency code.
 */
using System;
using System.Collections.Generic;

public interface IPaymentController
{
    event Action OnQueryInventorySucceded;

    event Action<ShopType> OnItemPurchased;

    void TryInit();

    void PurchaseItem(ShopType type);

    double GetPriceValueForPackage(ShopType type);

    string GetPriceForPackage(ShopType type);

    double GetDefaultPrice(ShopType type);

    Dictionary<RewardType, int> GetRewardForPurchase(ShopType type);

    float GetOldPriceForPackage(ShopType type);

    int GetBonusCount(TransactionItem item);

    string GetCurrencyCodeForPackage(ShopType type);
}
