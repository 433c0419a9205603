/*
 * Declares store access: initialise, buy an item by ShopItemType, read prices and rewards for each
 * package, and restore purchases. Results of inventory queries and purchases arrive through
 * events.
 */
using System.Collections.Generic;
using System;
using Rewards;

namespace Payment
{
	public interface IPaymentController
	{
		event Action<bool, bool> OnQueryInventoryFinished;
		event Action<bool> OnPurchaseFinished;

		void TryInit ();

		void PurchaseItem (ShopItemType type);

		double GetPriceValueForPackage(ShopItemType type);

		string GetPriceForPackage(ShopItemType type);

		double GetDefaultPrice(ShopItemType type);

		Dictionary<RewardType, int> GetRewardsForShopItemType(ShopItemType type);

		int GetRewardCountForShopItemType(ShopItemType shopItemType, RewardType rewardType);

		int GetRewardsCountForShopItemType(ShopItemType shopItemType,
		                                          List<RewardType> rewardTypes);

		/// <summary>
		/// The old price comes back as a float, while the current and default prices are doubles,
		/// so comparing them needs a conversion.
		/// </summary>
		float GetOldPriceValueForPackage (ShopItemType type);

		string GetCurrencyCodeForPackage (ShopItemType type);

		string GetFormattedPriceForPackage (ShopItemType shopType);

		string GetFormattedOldPriceForPackage (ShopItemType shopType);

		bool RestorePurchases ();
	}

	public enum TransactionReason
	{
		Coins,
		Bonus,
		Moves,
		Lives,
		Season,
		Offer,
		Owl,
		Bomb,
		Cats,
		Sands,
		Paywall,
		ScratchLottery,
		MetaworldSkipLevel,
		MetaworldV2Booster
	}
}
