/*
 * Fills a panel for one shop item set in the inspector: its coin reward, current price and old
 * price. It also sends an analytics event and returns that same item when the buy button is
 * clicked.
 */
using Map_Legacy;
using Rewards_Legacy;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.RegularOffers
{
	public class OneLotOfferGroup : OfferGroup
	{
		[SerializeField] private TextMeshController _coinsCount;
		[SerializeField] protected ShopItemType _shopType;

		public override void Initialize(PopupWindowShowPlace callReason)
		{
			// The coin label and old price label are optional and are skipped when not assigned.
			// The price label must always be assigned.
			if (_coinsCount != null)
			{
				var rewards = _paymentController.GetRewardsForShopItemType(_shopType);

				var coins = rewards[RewardType.Coins].ToString();
				_coinsCount.SetText(coins);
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
	}
}
