/*
 * Offers one bonus type in two coin packages. Initialize picks the BonusData entry matching the
 * requested bonus type and fills title, icons, description and prices. A buy click checks coins
 * against the package price: with enough, it buys, closes this window and opens a reward window
 * that carries the caller's callback; without, it opens the bank for the package's transaction
 * item. Closing without a purchase runs the callback with false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Zenject;
using Rewards;
using Bonuses;
using Language;

namespace Windows
{
    public class BuyBonusWindow : BaseWindow
    {
        #region Zenject fields
        [Inject]
        private IAnalyticsController _analyticsController;
        [Inject]
        private ISeasonOffersController _seasonOffersController;
        #endregion

        /// <summary>
        /// Inspector data for one bonus type: text ids, large and small sprites, the reward type
        /// shown after purchase, and the two package types sold.
        /// </summary>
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

        /// <summary>
        /// Maps a package type to the transaction item passed to the bank window and its analytics.
        /// </summary>
        [Serializable]
        public class AnalyticsData
        {
            public BonusPackageType BonusPackageType;
            public TransactionItem TransactionItem;
        }
        #region Unity Inspector Fields
        public TextMeshController WindowTitle;
        public tk2dSprite BonusIcon;
        public TextMeshController BonusDescription;

        public tk2dSprite BonusIconFirstRow;
        public TextMeshController PriceFirstRow;

        public tk2dSprite BonusIconSecondRow;
        public TextMeshController PriceSecondRow;
        public TextMeshController OldPriceSecondRow;

        public List<BonusData> BonusesData = new List<BonusData>();
        public List<AnalyticsData> Analytics = new List<AnalyticsData>();
        #endregion

        /// <summary>
        /// True once a package was paid; it keeps OnClose from running the callback and is the
        /// value the callback later receives.
        /// </summary>
        private bool _isPurchased;
        private BuyBonusWindowParams _params;

        #region Unity Inspector methods

        private void BuyFirstPackageButtonClick()
        {
            BuyFirstPackage();
        }

        private void BuySecondPackageButtonClick()
        {
            BuySecondPackage();
        }
        #endregion

        #region Init / De-init

        public override void Initialize(BaseWindowParams @params)
        {
             base.Initialize(@params);
            _params = @params as BuyBonusWindowParams;
            UpdateWindow();
            _analyticsController.SendGetItemScreenViewEvent(_params.BonusType);
        }

        /// <summary>
        /// Without a purchase the callback runs here with false; after a purchase the reward window
        /// runs it instead.
        /// </summary>
        public override void OnClose()
        {
            base.OnClose();
            if (!_isPurchased)
            {
                InvokeCallback();
            }
        }
        #endregion

        #region Private methods
        private void BuyFirstPackage()
        {
            var data = GetBonusData();
            BuyPackage(data.FirstPackageType, data.RewardType, GetTransactionItem(data.FirstPackageType));
        }

        private void BuySecondPackage()
        {
            var data = GetBonusData();
            BuyPackage(data.SecondPackageType, data.RewardType, GetTransactionItem(data.SecondPackageType));
        }

        /// <summary>
        /// Coins are checked against the package price from UserDataHolder, not against the prices
        /// shown by UpdateWindow.
        /// </summary>
        private void BuyPackage(BonusPackageType packageType, RewardType rewardType, TransactionItem transactionItem)
        {
            var package = UserDataHolder.GetBonusPackagePrice(packageType);
            if (UserDataHolder.CheckCoins(package))
            {
                // Set before closing, so OnClose does not run the callback; the reward window
                // later runs it with true.
                _isPurchased = true;
                _analyticsController.SendGetItemEvent(_params.BonusType, packageType, _params.CallReason);
                _seasonOffersController.GetAfterLevelShowConditions().IsUserBoughtBonus = true;
                var purchaceResult = UserDataHolder.BuyBonusPackage(packageType);
                _windowsController.CloseWindow(WindowType.BuyBonus, true);
                // No reward window opens when BuyBonusPackage returns null.
                if (purchaceResult != null)
                {
                    _windowsController.OpenWindow(WindowType.Reward, new RewardWindowParams(rewardType, purchaceResult.Count, InvokeCallback));
                }
            }
            else
            {
                // Bonus is the default bank reason; LastTarget maps to BonusForLastTarget, and any
                // other reason is logged and keeps Bonus.
                var bankWindowParamsCallReason = TransactionCallReason.Bonus;
                switch (_params.CallReason)
                {
                    case UseBonusCallReason.Default:
                        bankWindowParamsCallReason = TransactionCallReason.Bonus;
                        break;
                    case UseBonusCallReason.LastTarget:
                        bankWindowParamsCallReason = TransactionCallReason.BonusForLastTarget;
                        break;
                    default:
                        Debug.Log("No implementation for " + _params.CallReason);
                        break;
                }
                // This window is not closed on this path.
                _windowsController.OpenWindow(WindowType.Bank, new BankWindowParams(transactionItem, bankWindowParamsCallReason));
            }
        }

        /// <summary>
        /// Needs a BonusesData entry for the bonus type, since GetBonusData returns null otherwise.
        /// </summary>
        private void UpdateWindow()
        {
            var data = GetBonusData();

            WindowTitle.SetText(LanguageController.GetText(data.BonusNameId));
            BonusIcon.SetSprite(data.spriteName);
            BonusDescription.SetText(LanguageController.GetText(data.BonusDescriptionId));

            BonusIconFirstRow.SetSprite(data.SpriteNameSmall);
            BonusIconSecondRow.SetSprite(data.SpriteNameSmall);

            var forString = LanguageController.GetText(LangElement.BuyBonusWindowFor);
            // Shown prices are fixed per bonus type: the second row is twice the first and the old
            // price three times it, for Single 1500, 3000 and 4500. Types not listed keep the
            // labels' earlier text.
            switch (_params.BonusType)
            {
                case BonusType.Single:
                    PriceFirstRow.SetText(string.Format(forString, 1500.ToString()));
                    PriceSecondRow.SetText(string.Format(forString, 3000.ToString()));
                    OldPriceSecondRow.SetText(4500.ToString());
                    break;


                case BonusType.Line:
                    PriceFirstRow.SetText(string.Format(forString, 1200.ToString()));
                    PriceSecondRow.SetText(string.Format(forString, 2400.ToString()));
                    OldPriceSecondRow.SetText(3600.ToString());
                    break;

                case BonusType.Mixer:
                    PriceFirstRow.SetText(string.Format(forString, 900.ToString()));
                    PriceSecondRow.SetText(string.Format(forString, 1800.ToString()));
                    OldPriceSecondRow.SetText(2700.ToString());
                    break;
            }
        }

        /// <summary>
        /// Returns the first entry matching the requested bonus type, or null.
        /// </summary>
        private BonusData GetBonusData()
        {
            foreach (var data in BonusesData)
            {
                if (data.BonusType == _params.BonusType)
                    return data;
            }
            return null;
        }

        private void InvokeCallback()
        {
            if (_params.Callback != null)
                _params.Callback(_isPurchased);
        }

        /// <summary>
        /// Returns the first transaction item mapped to the package type, or TransactionItem.None
        /// when none is.
        /// </summary>
        public TransactionItem GetTransactionItem(BonusPackageType bonusType)
        {
            foreach (var analDatum in Analytics)
            {
                if (analDatum.BonusPackageType == bonusType)
                    return analDatum.TransactionItem;
            }
            return TransactionItem.None;
        }

        #endregion
    }
}
