/*
 * Offers two coin-priced packages of one bonus type, with the icons, text ids and package types
 * read from an inspector-configured BonusData entry. Buying checks the coin balance: with enough
 * coins it buys the package, closes the window, queues the reward and reports true to the caller;
 * without enough coins it opens the bank with the missing price instead. The caller's callback
 * runs exactly once, either from the purchase path or from OnClose when nothing was bought.
 */
using System;
using System.Collections.Generic;
using Analytics.Main;
using Bonuses;
using Coins;
using Language;
using Payment;
using UnityEngine;
using Zenject;
using Rewards;
using Windows.Bank;
using BonusPackageData = Bonuses.BonusPackageData;
using Currency;

namespace Windows.BuyBonus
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
		/// Set before the window is closed on purchase, so OnClose knows the callback has already
		/// been handled.
		/// </summary>
		private bool _isPurchased;

		private BuyBonusWindowParams _params;

		#region Callbacks
		private void BuyFirstPackageButtonClick()
		{
			BuyFirstPackage();
		}

		private void BuySecondPackageButtonClick()
		{
			BuySecondPackage();
		}
		#endregion

		#region implemented abstract members of BaseWindow
		public override void Initialize (BaseWindowParams @params)
		{
			base.Initialize(@params);
			_params = @params as BuyBonusWindowParams;
			UpdateWindow();

			_mainAnalyticsController.SendGetItemScreenViewEvent(_params.BonusType);
		}

		public override void OnClose ()
		{
			base.OnClose();
			// A purchase invokes the callback itself after closing, so OnClose only reports the
			// case where nothing was bought.
			if (!_isPurchased)
            {
                InvokeCallback();
			}
		}
		#endregion

		private void BuyFirstPackage()
		{
			var data = GetBonusData();
			BuyPackage(data.FirstPackageType, data.RewardType);
		}

		private void BuySecondPackage()
		{
			var data = GetBonusData();
            BuyPackage(data.SecondPackageType, data.RewardType);
		}

		private void BuyPackage(BonusPackageType packageType, RewardType rewardType)
		{			
			var packageData = _bonusesController.GetPackageData(packageType);
			if (_coinsController.IsEnoughCoins(packageData.Price))
			{
				// Set before CloseWindow, so the close path does not run the callback a second
				// time.
				_isPurchased = true;
				_mainAnalyticsController.SendGetItemEvent(_params.BonusType, packageType, _params.CallReason);
				_bonusesController.BuyPackage(packageType);
				_windowsController.CloseWindow(WindowType.BuyBonus, true);
				// The queued reward amount is the package's Count, not its price.
				_rewardsController.AddRewardToQueue(rewardType, packageData.Count);
                InvokeCallback();
			}
			else
			{
                // Not enough coins: the bank is opened with the package price, and the last flag
                // is true only when the bonus was requested for the LastTarget reason; this window
                // stays open.
                _windowsController.OpenWindow(WindowType.Bank, 
                    new BankWindowParams(new BonusTransactionContext(TransactionReason.Bonus, packageData.Price, _params.CallReason == UseBonusCallReason.LastTarget)));
			}
		}

		private void UpdateWindow()
		{
			BonusData data = GetBonusData();

			WindowTitle.SetText(LanguageController.GetText(data.BonusNameId));
			BonusIcon.SetSprite(data.spriteName);
			BonusDescription.SetText(LanguageController.GetText(data.BonusDescriptionId));

			BonusIconFirstRow.SetSprite(data.SpriteNameSmall);
			BonusIconSecondRow.SetSprite(data.SpriteNameSmall);

			var priceText = LanguageController.GetText(LangElement.BuyBonusWindowFor);

			BonusPackageData first = null;
			BonusPackageData second = null;

			// Each bonus type has a 3 package and a 9 package; a type not listed here leaves both
			// null.
			switch (_params.BonusType)
			{
				case BonusType.Single:
					first = _bonusesController.GetPackageData(BonusPackageType.Single3);
					second = _bonusesController.GetPackageData(BonusPackageType.Single9);
					break;
				case BonusType.Line:
					first = _bonusesController.GetPackageData(BonusPackageType.Line3);
					second = _bonusesController.GetPackageData(BonusPackageType.Line9);
					break;
				case BonusType.Mixer:
					first = _bonusesController.GetPackageData(BonusPackageType.Mixer3);
					second = _bonusesController.GetPackageData(BonusPackageType.Mixer9);
					break;
			}

			PriceFirstRow.SetText(string.Format(priceText, first.Price.ToString()));
			PriceSecondRow.SetText(string.Format(priceText, second.Price.ToString()));
			// Only the second package shows its price before the discount, as plain text with no
			// localized format.
			OldPriceSecondRow.SetText(second.PriceWithoutDiscount.ToString());
		}

		/// <summary>
		/// A linear search that returns the first entry for the current bonus type, or null when
		/// none is configured.
		/// </summary>
		private BonusData GetBonusData()
		{
			foreach (BonusData data in BonusesData)
			{
				if (data.BonusType == _params.BonusType)
				{
					return data;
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

		/// <summary>
		/// Configured in the inspector, with one entry per bonus type the window can show.
		/// </summary>
		[System.Serializable]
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
