/*
 * Wraps the shop controller for the purchase flow and for price and reward lookups. Initialize
 * registers the payment event handler types and attaches the shop's callbacks, and Dispose removes
 * them in the same order, so the two lists must stay in step. A purchase starts in PurchaseItem,
 * which publishes ItemPurchaseStarted and hands off to the shop. The shop answers through its
 * purchase callbacks, and each of them ends by raising OnPurchaseFinished with the outcome. Price
 * getters read live store values first and fall back to the shop's defaults when a value is empty
 * or not positive.
 */
using System;
using System.Collections.Generic;
using OnePF;
using Zenject;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Payment.EventHandlers;
using Mitaro.TreasureHunters.Payment.Events;
using Mitaro.TreasureHunters.Payment.Signals;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Sound;
using Mitaro.TreasureHunters.Windows;
using Mitaro.TreasureHunters.Windows.PurchaseFailed;

namespace Mitaro.TreasureHunters.Payment
{
    public class PaymentController : IInitializable, IDisposable, IPaymentController
    {
        private readonly PaymentView _view;
        private readonly IWindowsController _windowsController;
        private readonly IShopController _shopController;
        private readonly IBonusesController _bonusesController;
        private readonly IRewardsController _rewardsController;

        private const string OPEN_IAB = "open_iab";

        public PaymentController(PaymentView view, IShopController shopController, IWindowsController windowsController,
            IBonusesController bonusesController, IRewardsController rewardsController)
        {
            _view = view;
            _shopController = shopController;
            _windowsController = windowsController;
            _bonusesController = bonusesController;
            _rewardsController = rewardsController;
        }

        public event Action<bool, bool> OnQueryInventoryFinished;
        public event Action<bool> OnPurchaseFinished;

        /// <summary>
        /// The shop's TryInit runs before the handlers are attached, so any callback the shop
        /// raises synchronously inside TryInit is not seen by this class.
        /// </summary>
        public void Initialize()
        {
            EventSubscriptions.Add<SendAnalyticsTransaction>();
            EventSubscriptions.Add<GenerateSignalItemForFailedPurchase>();
            EventSubscriptions.Add<GenerateSignalItemForSuccededPurchase>();

            EventSubscriptions.Add<SendAnalyticsForPaymentCheckFinished>();

            _shopController.TryInit();
            _shopController.OnItemPurchaseSucceded += onItemPurchaseSucceded;
            _shopController.OnItemPurchaseFailed += onItemPurchaseFailed;
            _shopController.OnItemCheckFailed += onItemCheckFailed;
            _shopController.OnItemConsumePurchaseFailed += onItemConsumePurchaseFailed;
            _shopController.OnQueryInventoryFinished += onQueryInventoryFinished;
        }

        public void Dispose()
        {
            EventSubscriptions.Remove<SendAnalyticsTransaction>();
            EventSubscriptions.Remove<GenerateSignalItemForFailedPurchase>();
            EventSubscriptions.Remove<GenerateSignalItemForSuccededPurchase>();

            EventSubscriptions.Remove<SendAnalyticsForPaymentCheckFinished>();

            _shopController.OnItemPurchaseSucceded -= onItemPurchaseSucceded;
            _shopController.OnItemPurchaseFailed -= onItemPurchaseFailed;
            _shopController.OnItemCheckFailed -= onItemCheckFailed;
            _shopController.OnItemConsumePurchaseFailed -= onItemConsumePurchaseFailed;
            _shopController.OnQueryInventoryFinished -= onQueryInventoryFinished;
        }

        public void TryInit()
        {
            _shopController.TryInit();
        }

        public bool RestorePurchases()
        {
            return _shopController.RestorePurchases();
        }

        /// <summary>
        /// The start event is published before the shop call, so its handlers always run before any
        /// result callback the shop raises.
        /// </summary>
        public void PurchaseItem(ShopItemType type)
        {
            EventPublisher.Publish(new ItemPurchaseStarted(type));

            _shopController.PurchaseItem(type);
        }

        /// <summary>
        /// Returns the store's price string, or the shop's default string when the store returns
        /// null or empty.
        /// </summary>
        public string GetPriceForPackage(ShopItemType type)
        {
            var price = _shopController.GetPriceForItem(type);

            if (!String.IsNullOrEmpty(price)) {
                return price;
            }

            return _shopController.GetDefaultPriceForItem(type);
        }

        public string GetCurrencyCodeForPackage(ShopItemType type)
        {
            var currencyCode = _shopController.GetCurrencyCodeForItem(type);

            if (!String.IsNullOrEmpty(currencyCode)) {
                return currencyCode;
            }

            return _shopController.GetDefaultCurrencyCodeForItem(type);
        }

        /// <summary>
        /// Any store value of zero or below counts as missing, and the shop's default value is
        /// returned instead.
        /// </summary>
        public double GetDefaultPrice(ShopItemType type)
        {
            var result = _shopController.GetPriceValueForItem(type);

            if (result > 0) {
                return result;
            }

            return _shopController.GetDefaultPriceValueForItem(type);
        }

        /// <summary>
        /// A positive store value wins; otherwise GetDefaultPrice supplies the value.
        /// </summary>
        public double GetPriceValueForPackage(ShopItemType type)
        {
            var result = _shopController.GetPriceValueForItem(type);

            if (result > 0) {
                return result;
            }

            return GetDefaultPrice(type);
        }

        /// <summary>
        /// The crossed-out price is CoinsPackage1's price times a fixed multiplier: 5, 10 or 15 for
        /// packages 2, 3 and 4. Example: package 1 at 0.99 gives 9.90 for CoinsPackage3. Every
        /// other type, CoinsPackage1 included, keeps coef 1 and returns package 1's price.
        /// </summary>
        public double GetOldPrice(ShopItemType type)
        {
            int coef = 1;

            switch (type) {
                case ShopItemType.CoinsPackage2:
                    coef = 5;
                    break;
                case ShopItemType.CoinsPackage3:
                    coef = 10;
                    break;
                case ShopItemType.CoinsPackage4:
                    coef = 15;
                    break;
            }

            return GetPriceValueForPackage(ShopItemType.CoinsPackage1) * coef;
        }

        public Dictionary<RewardType, int> GetRewardsForShopItemType(ShopItemType type)
        {
            return _shopController.GetRewardForPurchase(type);
        }

        /// <summary>
        /// Returns 0 when the item's reward dictionary has no entry for the type.
        /// GetRewardForPurchase is expected to return a dictionary, not null.
        /// </summary>
        public int GetRewardCountForShopItemType(ShopItemType shopItemType, RewardType rewardType)
        {
            var rewards = GetRewardsForShopItemType(shopItemType);

            if (!rewards.ContainsKey(rewardType)) {
                return 0;
            }

            return rewards[rewardType];
        }

        /// <summary>
        /// Sums the per-type counts, so a type listed twice is counted twice. Example: rewards
        /// {A:100, B:5} with the list [A, B, A] give 205.
        /// </summary>
        public int GetRewardsCountForShopItemType(ShopItemType shopItemType, List<RewardType> rewardTypes)
        {
            var count = 0;

            rewardTypes.ForEach(t => {
                count += GetRewardCountForShopItemType(shopItemType, t);
            });

            return count;
        }

        /// <summary>
        /// Multiplies the shop's per-item old-price factor by the current price in float precision.
        /// A factor of 2 on 1.99 gives 3.98.
        /// </summary>
        public float GetOldPriceValueForPackage(ShopItemType type)
        {
            return _shopController.GetOldPriceFactorForItem(type) * (float)GetPriceValueForPackage(type);
        }

        /// <summary>
        /// Formats the value with two decimals in the current culture, then adds a space and the
        /// currency code. Example: 4.5 with USD becomes "4.50 USD".
        /// </summary>
        public string GetFormattedPriceForPackage(ShopItemType shopType)
        {
            return GetPriceValueForPackage(shopType).ToString("0.00") + " " + GetCurrencyCodeForPackage(shopType);
        }


        public string GetFormattedOldPriceForPackage(ShopItemType shopType)
        {
            return GetOldPriceValueForPackage(shopType).ToString("0.00") + " " + GetCurrencyCodeForPackage(shopType);
        }

        /// <summary>
        /// Handles a rejected purchase: it publishes the failure event, then reports false.
        /// </summary>
        private void onItemPurchaseFailed(ShopItemType shopType)
        {
            EventPublisher.Publish(new ItemPurchaseFailed(shopType));

            FireOnPurchaseFinished(false);
        }

        /// <summary>
        /// On success it grants the rewards set for the purchased type, publishes the success event
        /// and plays the buy sound. It calls WriteUserData before listeners hear true, so they run
        /// after the save call.
        /// </summary>
        private void onItemPurchaseSucceded(PurchaseData purchaseData)
        {
            _rewardsController.ConsumeRewards(_shopController.GetRewardForPurchase(purchaseData.Type));
            EventPublisher.Publish(new ItemPurchaseSucceded(purchaseData));

            SoundController.Play(SoundType.Buy);

            UserDataHolder.WriteUserData();

            FireOnPurchaseFinished(true);
        }

        /// <summary>
        /// Passes the shop's inventory result on unchanged; it does nothing when nobody is
        /// subscribed.
        /// </summary>
        private void onQueryInventoryFinished(bool isSuccess, bool atLeastOneHasBeenSentForCheck)
        {
            if (OnQueryInventoryFinished != null) {
                OnQueryInventoryFinished(isSuccess, atLeastOneHasBeenSentForCheck);
            }
        }

        /// <summary>
        /// When store verification fails, it opens the PurchaseFailed window with the purchase
        /// data, then reports false.
        /// </summary>
        private void onItemCheckFailed(PurchaseData obj)
        {
            _windowsController.OpenWindow(WindowType.PurchaseFailed, new PurchaseFailedWindowParams(obj));

            FireOnPurchaseFinished(false);
        }

        /// <summary>
        /// A consume failure opens no window and publishes no event; it only reports false to
        /// listeners.
        /// </summary>
        private void onItemConsumePurchaseFailed(string error, Purchase purchase, ShopItemType shopType)
        {
            FireOnPurchaseFinished(false);
        }

        /// <summary>
        /// This is the one place that raises OnPurchaseFinished, and it does nothing when there are
        /// no subscribers.
        /// </summary>
        private void FireOnPurchaseFinished(bool isSuccess)
        {
            if (OnPurchaseFinished != null) {
                OnPurchaseFinished(isSuccess);
            }
        }
    }
}
