/*
 * Offers two packages of one bonus type for coins. Initialize reads the bonus type from the params
 * and finds the matching BonusData entry set in the inspector. It fills the title, icons and both
 * prices, then sends a screen-view event. Buying checks the coin balance. With enough coins it
 * buys the package, closes the window, queues the reward and reports true to the callback.
 * Otherwise it opens the bank with the package price and leaves this window open. Closing without
 * a purchase reports false instead.
 */
using System;
using System.Collections.Generic;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Bonuses;
using Mitaro.TreasureHunters.Coins;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Rewards;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.BuyBonus
{
    public class BuyBonusWindow : BaseWindow
    {
        [Inject]
        private IMainAnalyticsController _mainAnalyticsController;

        [Inject]
        private IBonusesController _bonusesController;
        
        [Inject]
        private ICoinsController _coinsController;

        [Inject]
        private IRewardsController _rewardsController;
        
        public TextMeshController WindowTitle;
        public tk2dSprite BonusIcon;
        public TextMeshController BonusDescription;

        public tk2dSprite BonusIconFirstRow;
        public TextMeshController PriceFirstRow;

        public tk2dSprite BonusIconSecondRow;
        public TextMeshController PriceSecondRow;
        public TextMeshController OldPriceSecondRow;

        public List<BonusData> BonusesData = new List<BonusData>();

        /// <summary>
        /// Set before the window closes after a purchase, so that OnClose skips its false callback.
        /// </summary>
        private bool _isPurchased;
        private BuyBonusWindowParams _params;

        private void BuyFirstPackageButtonClick()
        {
            BuyFirstPackage();
        }

        private void BuySecondPackageButtonClick()
        {
            BuySecondPackage();
        }

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            
            _params = @params as BuyBonusWindowParams;
            
            UpdateWindow();
            
            _mainAnalyticsController.SendGetItemScreenViewEvent(_params.BonusType);
        }

        public override void OnClose()
        {
            base.OnClose();
            
            // The purchase path has already reported true, so only a close without a purchase
            // reports here.
            if (!_isPurchased)
            {
                InvokeCallback();
            }
        }

        private void BuyFirstPackage()
        {
            var bonusData = GetBonusData();
            BuyPackage(bonusData.FirstPackageType, bonusData.RewardType);
        }

        private void BuySecondPackage()
        {
            var bonusData = GetBonusData();
            BuyPackage(bonusData.SecondPackageType, bonusData.RewardType);
        }

        private void BuyPackage(BonusPackageType packageType, RewardType rewardType)
        {
            var packageData = _bonusesController.GetPackageData(packageType);

            // If the price is 30 and the player has 20 coins, the bank branch runs instead of the
            // purchase.
            if (_coinsController.IsEnoughCoins(packageData.Price))
            {
                _isPurchased = true;
                
                _mainAnalyticsController.SendGetItemEvent(_params.BonusType, packageType, _params.CallReason);
                _bonusesController.BuyPackage(packageType);
                // The window is closed before the reward is queued and the callback runs.
                _windowsController.CloseWindow(WindowType.BuyBonus);
                _rewardsController.AddRewardToQueue(rewardType, packageData.Count);
                InvokeCallback();
            }
            else
            {
                // The bank context carries the package price and whether the call reason is
                // LastTarget; this branch does not buy the bonus.
                var context = new BonusTransactionContext(TransactionReason.Bonus, packageData.Price, _params.CallReason == UseBonusCallReason.LastTarget);
                _windowsController.OpenWindow(WindowType.Bank, new Bank.BankWindowParams(context));
            }
        }
        
        private void UpdateWindow()
        {
            var bonusData = GetBonusData();
            
            WindowTitle.SetText(LanguageController.GetText(bonusData.BonusNameId));
            BonusIcon.SetSprite(bonusData.spriteName);
            BonusDescription.SetText(LanguageController.GetText(bonusData.BonusDescriptionId));

            BonusIconFirstRow.SetSprite(bonusData.SpriteNameSmall);
            BonusIconSecondRow.SetSprite(bonusData.SpriteNameSmall);

            // Localized template whose first argument is the package price.
            var priceString = LanguageController.GetText(LangElement.BuyBonusWindowFor);

            BonusPackageData firstPackageData = null;
            BonusPackageData secondPackageData = null;

            // The labels pick packages by bonus type here, while the buy buttons use
            // FirstPackageType and SecondPackageType from BonusData, so the two must match for
            // prices to fit purchases.
            switch (_params.BonusType)
            {
                case BonusType.Single:
                    firstPackageData = _bonusesController.GetPackageData(BonusPackageType.Single3);
                    secondPackageData = _bonusesController.GetPackageData(BonusPackageType.Single9);
                    break;
                case BonusType.Line:
                    firstPackageData = _bonusesController.GetPackageData(BonusPackageType.Line3);
                    secondPackageData = _bonusesController.GetPackageData(BonusPackageType.Line9);
                    break;
                case BonusType.Mixer:
                    firstPackageData = _bonusesController.GetPackageData(BonusPackageType.Mixer3);
                    secondPackageData = _bonusesController.GetPackageData(BonusPackageType.Mixer9);
                    break;
            }

            PriceFirstRow.SetText(String.Format(priceString, firstPackageData.Price.ToString()));
            PriceSecondRow.SetText(String.Format(priceString, secondPackageData.Price.ToString()));
            
            // Only the second row shows a price without discount.
            OldPriceSecondRow.SetText(secondPackageData.PriceWithoutDiscount.ToString());
        }

        private BonusData GetBonusData()
        {
            // Returns the first entry whose type matches the params, or null when none does.
            foreach (var bonusData in BonusesData)
            {
                if (bonusData.BonusType == _params.BonusType)
                {
                    return bonusData;
                }
            }

            return null;
        }
        
        private void InvokeCallback()
        {
            if (_params.Callback != null)
            {
                _params.Callback(_isPurchased);
            }
        }
        
        [Serializable]
        public class BonusData
        {
            public BonusType BonusType;
            public RewardType RewardType;
            public LangElement BonusNameId;
            public LangElement BonusDescriptionId;
            
            public string spriteName;
            public string SpriteNameSmall;

            public BonusPackageType FirstPackageType;
            public BonusPackageType SecondPackageType;
        }
    }
}
