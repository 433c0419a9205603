/*
 * Offers two coin-priced packages of one bonus kind. Initialize finds the serialized BonusData
 * entry that matches the params' bonus id, then fills the title, icons, description and both price
 * rows from the bonuses holder. Each button buys the first or second package of that entry. With
 * enough coins, the purchase is recorded, the window closes, the reward is queued and the callback
 * gets true. Otherwise the coin store opens with the package price as context, and this window
 * stays open. Closing without a purchase calls the callback with false.
 */
using System;
using System.Collections.Generic;
using Analytics_Legacy.Main;
using Bonuses;
using Scenes.Match3.Bonuses;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.BuyBonus
{
    public class BuyBonusWindow : BaseWindow
    {
        public TextMeshController WindowTitle;
        public tk2dSprite BonusIcon;
        public TextMeshController BonusDescription;
        
        public tk2dSprite BonusIconFirstRow;
        public TextMeshController PriceFirstRow;
        
        public tk2dSprite BonusIconSecondRow;
        public TextMeshController PriceSecondRow;
        public TextMeshController OldPriceSecondRow;

        [Inject] private IMainAnalyticsController _mainAnalyticsController;
        [Inject] private IBonusesHolder _bonusesHolder;
        [Inject] private Currency.ICoinsController _coinsController;
        [Inject] private Rewards_Legacy.IRewardsController _rewardsController;
        
        /// <summary>
        /// Inspector list searched in order by bonus id; the first entry with a matching id is
        /// used.
        /// </summary>
        public List<BonusData> BonusesData = new List<BonusData>();
        
        /// <summary>
        /// Makes the callback fire once: BuyPackage invokes it after a purchase, otherwise OnClose
        /// does.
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

            _mainAnalyticsController.SendGetItemScreenViewEvent(_params.BonusId);
        }

        public override void OnClose()
        {
            base.OnClose();
            
            // Skipped after a purchase because BuyPackage invokes the callback itself.
            if (!_isPurchased)
            {
                InvokeCallback();
            }
        }

        private void BuyFirstPackage()
        {
            BonusData bonusData = GetBonusData();
            
            BuyPackage(bonusData.FirstPackageType, bonusData.RewardType);
        }

        private void BuySecondPackage()
        {
            BonusData bonusData = GetBonusData();
                
            BuyPackage(bonusData.SecondPackageType, bonusData.RewardType);
        }

        private void BuyPackage(BonusPackageType packageType, Rewards_Legacy.RewardType rewardType)
        {
            BonusPackageData data = _bonusesHolder.GetPackageData(packageType);
            
            // Balance is compared with the package price from the holder; when it is too low, the
            // else branch opens the store instead of buying.
            if (_coinsController.IsEnoughCoins(data.Price))
            {
                // Set before the window closes, so an OnClose run from CloseWindow sees it and
                // does not send a false callback.
                _isPurchased = true;
                _mainAnalyticsController.SendGetItemEvent(_params.BonusId, packageType, _params.CallReason);
                _bonusesHolder.BuyPackage(packageType);
                WindowsManager.CloseWindow(WindowType.BuyBonus, true, false);
                // Reward count comes from the package data; for example, a package whose Count is
                // 3 queues three rewards of the entry's reward type.
                _rewardsController.AddRewardToQueue(rewardType, data.Count);
                
                InvokeCallback(); 
            }
            else
            {
                // The store context marks the last-target case by comparing the call reason. The
                // store gets a null callback, so this window hears nothing back from it and stays
                // open.
                WindowsManager.OpenWindow(
                    WindowType.Bank,
                    new Bank.BankWindowParams(new Models.Roots.Players.Payments.TransactionContext_Legacy(
                            Models.Roots.Players.Payments.TransactionContextType_Legacy.Bonuses,
                            Payment.TransactionReason.Bonus,
                            data.Price,
                            _params.CallReason == UseBonusCallReason.LastTarget),
                        null));
            }
        }

        private void UpdateWindow()
        {
            BonusData bonusData = GetBonusData();
            
            WindowTitle.SetText(Languages.Localization.GetText(bonusData.BonusNameId));
            BonusIcon.SetSprite(bonusData.spriteName);
            BonusDescription.SetText(Languages.Localization.GetText(bonusData.BonusDescriptionId));
            BonusIconFirstRow.SetSprite(bonusData.SpriteNameSmall);
            BonusIconSecondRow.SetSprite(bonusData.SpriteNameSmall);
            
            string localizedString = Languages.Localization.GetText(LocalizationStringId.BuyBonusWindowFor);

            BonusPackageData firstData = null;
            BonusPackageData secondData = null;
            
            // Shown prices come from these hard-wired package pairs, while purchases use
            // BonusData's FirstPackageType and SecondPackageType, so the two must match for the
            // displayed price to be the one checked.
            switch (_params.BonusId)
            {
                case BonusId.Single:
                    firstData = _bonusesHolder.GetPackageData(BonusPackageType.Single3);
                    secondData = _bonusesHolder.GetPackageData(BonusPackageType.Single9);
                    break;
                case BonusId.Line:
                    firstData = _bonusesHolder.GetPackageData(BonusPackageType.Line3);
                    secondData = _bonusesHolder.GetPackageData(BonusPackageType.Line9);
                    break;
                case BonusId.Mixer:
                    firstData = _bonusesHolder.GetPackageData(BonusPackageType.Mixer3);
                    secondData = _bonusesHolder.GetPackageData(BonusPackageType.Mixer9);
                    break;
            }

            PriceFirstRow.SetText(string.Format(localizedString, firstData.Price.ToString()));
            PriceSecondRow.SetText(string.Format(localizedString, secondData.Price.ToString()));
            // Only the second row also shows the price without discount beside the offer price.
            OldPriceSecondRow.SetText(secondData.PriceWithoutDiscount.ToString());
        }

        /// <summary>
        /// Returns the first entry whose id matches the params, or null if none does.
        /// </summary>
        private BonusData GetBonusData()
        {
            foreach (var bonusData in BonusesData)
            {
                if (bonusData.BonusId == _params.BonusId)
                {
                    return bonusData;
                }
            }
            
            return null;
        }

        /// <summary>
        /// Passes the current purchase flag, so the caller gets true after a buy and false on a
        /// plain close.
        /// </summary>
        private void InvokeCallback()
        {
            if (_params.Callback != null)
            {
                _params.Callback.Invoke(_isPurchased);    
            }
        }

        [Serializable]
        public class BonusData
        {
            public BonusId BonusId;
            public Rewards_Legacy.RewardType RewardType;
            public LocalizationStringId BonusNameId;
            public LocalizationStringId BonusDescriptionId;
            public string spriteName;
            public string SpriteNameSmall;
            public BonusPackageType FirstPackageType;
            public BonusPackageType SecondPackageType;
        }
    }
    
    public class BuyBonusWindowParams : BaseWindowParams
    {
        public BonusId BonusId;
        public Action<bool> Callback;
        public UseBonusCallReason CallReason;

        public BuyBonusWindowParams(BonusId bonusId, Action<bool> callback, UseBonusCallReason callReason)
        {
            BonusId = bonusId;
            Callback = callback;
            CallReason = callReason;
        }
    }
}
