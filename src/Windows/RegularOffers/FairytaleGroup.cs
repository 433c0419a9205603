/*
 * Shows one of three fairytale offers, rotating to the next one each time the panel opens.
 * Initialize reads the last opened type from the fairytale offer controller and picks the next
 * type. It shows only that type's reward group and fills coins, price and old price from the
 * payment controller for the matching shop item. It then logs the offer and saves the new type
 * back, so the next opening advances again. The buy button reports that same shop item through
 * Callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Payment;
using RegularOffers;
using RegularOffers.Fairytale;
using UnityEngine;
using Zenject;

namespace Windows.RegularOffers
{
	public class FairytaleGroup : OfferGroup
	{
		[Inject] private readonly IRegularOffersController _regularOffersController;

		private FairytaleOfferType _fairytaleOfferType;

		[SerializeField] private List<RewardGroupData> _rewardsGroups = new List<RewardGroupData>();

		/// <summary>
		/// Serializable so that each row, which pairs a type with its group and coin label, can be
		/// set in the inspector.
		/// </summary>
		[Serializable]
		public class RewardGroupData
		{
			public FairytaleOfferType Type;
			public GameObject Group;
			public TextMeshController Count;
		}

		public override void Initialize(PopupWindowShowPlace callReason)
		{
			var fairytaleOfferController =
				_regularOffersController.GetOfferController<FairytaleOfferController>(RegularOfferType.Fairytale);
			var lastOpenedType = fairytaleOfferController.GetLastOpenedType();
			_fairytaleOfferType = GetCurrentType(lastOpenedType);

			_rewardsGroups.ForEach(c => c.Group.SetActive(c.Type == _fairytaleOfferType));
			// There must be a row for the chosen type, because its Count label is written below
			// without a check.
			var rewardGroupData = _rewardsGroups.FirstOrDefault(c => c.Type == _fairytaleOfferType);
			var shopType = GetShopType(_fairytaleOfferType);
			// The coin amount comes from the Coins entry of the shop item's reward table.
			var rewardCount = _paymentController.GetRewardsForShopItemType(shopType)[global::Rewards.RewardType.Coins]
				.ToString();
			rewardGroupData.Count.SetText(rewardCount);
			_price.SetText(_paymentController.GetFormattedPriceForPackage(shopType));
			_oldPrice.SetText(_paymentController.GetFormattedOldPriceForPackage(shopType));
			_mainAnalyticsController.SendSpecialOfferEvent(shopType, callReason);
			// Saving after display makes the next Initialize move one step further in the
			// rotation.
			fairytaleOfferController.SetLastOpenedType(_fairytaleOfferType);
		}

		public override void OnBuyButtonClick()
		{
			Callback(GetShopType(_fairytaleOfferType));
		}

		private FairytaleOfferType GetCurrentType(FairytaleOfferType last)
		{
			// Rotation goes Fairytale1 to 2, 2 to 3 and 3 back to 1; for example, a last type of
			// Fairytale3 shows Fairytale1. Any other value starts at Fairytale2.
			switch (last)
			{
				case FairytaleOfferType.Fairytale1:
					return FairytaleOfferType.Fairytale2;
				case FairytaleOfferType.Fairytale2:
					return FairytaleOfferType.Fairytale3;
				case FairytaleOfferType.Fairytale3:
					return FairytaleOfferType.Fairytale1;
				default:
					return FairytaleOfferType.Fairytale2;
			}
		}

		private ShopItemType GetShopType(FairytaleOfferType type)
		{
			switch (type)
			{
				case FairytaleOfferType.Fairytale1:
					return ShopItemType.OfferFairytale1;
				case FairytaleOfferType.Fairytale2:
					return ShopItemType.OfferFairytale2;
				case FairytaleOfferType.Fairytale3:
					return ShopItemType.OfferFairytale3;
				// Falls back to the Fairytale2 item, matching the default of GetCurrentType.
				default:
					return ShopItemType.OfferFairytale2;
			}
		}
	}
}
