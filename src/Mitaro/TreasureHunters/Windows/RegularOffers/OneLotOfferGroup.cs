/*
 * Shows a single shop package. Initialize writes the package's coin reward, price and optional old
 * price into labels, then reports the offer to analytics. The buy button hands the package type to
 * the window's Callback.
 */
using UnityEngine;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.Social;
using Mitaro.TreasureHunters.Analytics.Main;
using Mitaro.TreasureHunters.Social.Interactions;

namespace Mitaro.TreasureHunters.Windows.RegularOffers
{
	public class OneLotOfferGroup : OfferGroup
	{
		[SerializeField] private TextMeshController _coinsCount;

		[SerializeField] protected ShopItemType _shopType;

		#region implemented abstract members of OfferGroup
		public override void Initialize(PopupWindowShowPlace callReason)
		{
			if(_coinsCount != null)
			{
				// Requires the reward table for this package to contain a Coins entry, because the
				// indexer reads it directly; the label is filled only when it is assigned.
				string coinsCount = _paymentController.GetRewardsForShopItemType(_shopType)[RewardType.Coins].ToString();
				_coinsCount.SetText(coinsCount);
			}

			_price.SetText(_paymentController.GetFormattedPriceForPackage(_shopType));
            if (_oldPrice != null)
            {
                _oldPrice.SetText(_paymentController.GetFormattedOldPriceForPackage(_shopType));
            }

			_mainAnalyticsController.SendSpecialOfferEvent(_shopType, callReason);
		}

		public override void OnBuyButtonClick()
		{
			Callback(_shopType);
		}
		#endregion
	}
}
