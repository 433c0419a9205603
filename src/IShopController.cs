// The game's own code, written from its callers (PaymentController, MainAnalyticsController, the
// bank and offer windows) and its implementation OpenIABShopController.
using System;
using System.Collections.Generic;
using Rewards;

/// <summary>
/// The in-app store: prices of the shop items, purchases and their results.
/// </summary>
public interface IShopController
{
    event Action<PurchaseData> OnItemPurchaseSucceded;
    event Action<ShopItemType> OnItemPurchaseFailed;
    event Action<string, OnePF.Purchase, ShopItemType> OnItemConsumePurchaseFailed;
    event Action<PurchaseData> OnItemCheckFailed;
    event Action<bool, bool> OnQueryInventoryFinished;

    void TryInit();

    bool RestorePurchases();

    void PurchaseItem(ShopItemType type);

    string GetIdForItem(ShopItemType type);

    string GetPriceForItem(ShopItemType type);

    double GetPriceValueForItem(ShopItemType type);

    string GetCurrencyCodeForItem(ShopItemType type);

    string GetDefaultPriceForItem(ShopItemType type);

    double GetDefaultPriceValueForItem(ShopItemType type);

    string GetDefaultCurrencyCodeForItem(ShopItemType type);

    Dictionary<RewardType, int> GetRewardForPurchase(ShopItemType type);

    float GetOldPriceFactorForItem(ShopItemType type);
}
