/*
 * Offer panel for a single shop item chosen in the inspector. It fills the price, plus the coin
 * count and old price when those labels are set, logs the offer and passes the item to Callback on
 * buy.
 */
using Rewards;
using UnityEngine;

namespace Windows.RegularOffers
{
	public class OneLotOfferGroup : OfferGroup
	{
		[SerializeField] private TextMeshController _coinsCount;
		[SerializeField] protected ShopItemType _shopType;

		public override void Initialize(PopupWindowShowPlace callReason)
		{
			if (_coinsCount != null)
			{
				var coinsCount = _paymentController.GetRewardsForShopItemType(_shopType)[RewardType.Coins].ToString();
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
			// Callback must already be assigned, as RegularOffersWindow does in its Initialize.
			Callback(_shopType);
		}
	}
}
