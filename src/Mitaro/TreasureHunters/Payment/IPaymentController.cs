/*
 * In-app purchasing keyed by ShopItemType: init, purchase and restore, with two events for
 * results. It also gives prices in several numeric and string forms and the counts per RewardType
 * that each item grants.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Rewards;

namespace Mitaro.TreasureHunters.Payment
{
	public interface IPaymentController {
		/// <summary>
		/// These are events, so subscribers add handlers with += and only the implementer can raise
		/// them.
		/// </summary>
		event Action<bool, bool> OnQueryInventoryFinished;
		event Action<bool> OnPurchaseFinished;

		void TryInit();
		void PurchaseItem(ShopItemType type);
		double GetPriceValueForPackage(ShopItemType type);
		string GetPriceForPackage(ShopItemType type);
		double GetDefaultPrice(ShopItemType type);
		Dictionary<RewardType, int> GetRewardsForShopItemType(ShopItemType type);
		/// <summary>
		/// The singular "Reward" method takes one RewardType, and the plural one below takes a
		/// list.
		/// </summary>
		int GetRewardCountForShopItemType(ShopItemType shopItemType, RewardType rewardType);
        int GetRewardsCountForShopItemType(ShopItemType shopItemType, List<RewardType> rewardTypes);
		float GetOldPriceValueForPackage(ShopItemType type);
        string GetCurrencyCodeForPackage(ShopItemType type);
        string GetFormattedPriceForPackage(ShopItemType shopType);
        string GetFormattedOldPriceForPackage(ShopItemType shopType);
		bool RestorePurchases();
	}
}
