/*
 * Shows one of three fairytale offers, moving on to the next one each time the window opens.
 * Initialize reads the last shown type from the fairytale offer controller and picks the next one.
 * It then shows only the matching reward panel, fills in the coins and prices for the mapped shop
 * item, sends the analytics event and saves the chosen type as last shown. The buy click reports
 * the same mapped shop item through Callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Map_Legacy;
using RegularOffers;
using Rewards_Legacy;
using RestartOffers;
using UnityEngine;
using Zenject;

namespace Windows_Legacy.RegularOffers
{
	public class FairytaleGroup : OfferGroup
	{
		[Inject]
		private readonly IRegularOffersController _regularOffersController;

		
		/// <summary>
		/// Set in Initialize and mapped to a shop item by OnBuyButtonClick, so Initialize must run
		/// before a buy click.
		/// </summary>
		private global::RegularOffers.Fairytale.FairytaleOfferType _fairytaleOfferType;

		/// <summary>
		/// One entry per offer type, set in the inspector. Each entry holds the panel to show and
		/// the label for its coin count.
		/// </summary>
		[SerializeField] private List<RewardGroupData> _rewardsGroups = new List<RewardGroupData>();

		[Serializable]
		public class RewardGroupData
		{
			public global::RegularOffers.Fairytale.FairytaleOfferType Type;
			public GameObject Group;
			public TextMeshController Count;
		}

		public override void Initialize(PopupWindowShowPlace callReason)
		{
			var controller =
				_regularOffersController.GetOfferController<global::RegularOffers.Fairytale.FairytaleOfferController>(
					RegularOfferType.Fairytale);
			var lastType = controller.GetLastOpenedType();

			// Example: if Fairytale3 was shown last, Fairytale1 is shown now.
			_fairytaleOfferType = GetCurrentType(lastType);

			_rewardsGroups.ForEach(c => c.Group.SetActive(c.Type == _fairytaleOfferType));

			var currentReward = _rewardsGroups.FirstOrDefault(c => c.Type == _fairytaleOfferType);
			var shopItemType = GetShopType(_fairytaleOfferType);
			var rewards = _paymentController.GetRewardsForShopItemType(shopItemType);
			var coins = rewards[RewardType.Coins].ToString();
			currentReward.Count.SetText(coins);
			_price.SetText(_paymentController.GetFormattedPriceForPackage(shopItemType));
			_oldPrice.SetText(_paymentController.GetFormattedOldPriceForPackage(shopItemType));
			_mainAnalyticsController.SendSpecialOfferEvent(shopItemType, callReason);
			
			// Saved after display so the next opening moves one step further: showing Fairytale1
			// now means Fairytale2 next time.
			controller.SetLastOpenedType(_fairytaleOfferType);
		}

		public override void OnBuyButtonClick()
		{
			Callback(GetShopType(_fairytaleOfferType));
		}

		/// <summary>
		/// Rotates 1 to 2, 2 to 3 and 3 to 1. Any other value falls back to Fairytale2.
		/// </summary>
		private global::RegularOffers.Fairytale.FairytaleOfferType GetCurrentType(global::RegularOffers.Fairytale.FairytaleOfferType last)
		{
			switch (last)
			{
				case global::RegularOffers.Fairytale.FairytaleOfferType.Fairytale1: return global::RegularOffers.Fairytale.FairytaleOfferType.Fairytale2;
				case global::RegularOffers.Fairytale.FairytaleOfferType.Fairytale2: return global::RegularOffers.Fairytale.FairytaleOfferType.Fairytale3;
				case global::RegularOffers.Fairytale.FairytaleOfferType.Fairytale3: return global::RegularOffers.Fairytale.FairytaleOfferType.Fairytale1;
			}
			return global::RegularOffers.Fairytale.FairytaleOfferType.Fairytale2;
		}
		
		/// <summary>
		/// Any type outside the three known ones maps to the Fairytale2 shop item, the same
		/// fallback GetCurrentType uses.
		/// </summary>
		private ShopItemType GetShopType(global::RegularOffers.Fairytale.FairytaleOfferType type)
		{
			switch (type)
			{
				case global::RegularOffers.Fairytale.FairytaleOfferType.Fairytale1: return ShopItemType.OfferFairytale1;
				case global::RegularOffers.Fairytale.FairytaleOfferType.Fairytale2: return ShopItemType.OfferFairytale2;
				case global::RegularOffers.Fairytale.FairytaleOfferType.Fairytale3: return ShopItemType.OfferFairytale3;
			}
			return ShopItemType.OfferFairytale2;
		}
	}
}
