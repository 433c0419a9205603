/*
 * Offer panel that rotates through three fairytale offers, one step per opening. Initialize reads
 * the last shown type from the offer controller and moves to the next one. It shows only that
 * type's reward group with its coin count and prices, logs the offer, and stores the new type as
 * last shown. The buy button passes the matching shop item type to Callback.
 */
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.RegularOffers;
using Mitaro.TreasureHunters.RegularOffers.Fairytale;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.RegularOffers
{
	public class FairytaleGroup : OfferGroup
	{
		/// <summary>
		/// Inspector entry linking an offer type to its group and to the text for its coin count.
		/// </summary>
		[Serializable]
		public class RewardGroupData
		{
		    public FairytaleOfferType Type;
            public GameObject Group;
		    public TextMeshController Count;
		}

        [Inject]
        private readonly IRegularOffersController _regularOffersController;

        [SerializeField]
		private List<RewardGroupData> _rewardsGroups = new List<RewardGroupData>();

	    private FairytaleOfferType _fairytaleOfferType;

        public FairytaleGroup() { }

		public override void Initialize(PopupWindowShowPlace callReason)
		{
		    var offerController = _regularOffersController.GetOfferController<FairytaleOfferController>(RegularOfferType.Fairytale);

		    var last = offerController.GetLastOpenedType();

		    _fairytaleOfferType = GetCurrentType(last);

		    _rewardsGroups.ForEach(c => c.Group.SetActive(c.Type == _fairytaleOfferType));

            var group = _rewardsGroups.FirstOrDefault(c => c.Type == _fairytaleOfferType);

		    var shopType = GetShopType(_fairytaleOfferType);

            // The displayed count is the Coins entry of the shop item's rewards.
            var count = _paymentController.GetRewardsForShopItemType(shopType)[Rewards.RewardType.Coins].ToString();
            group.Count.SetText(count);

            _price.SetText(_paymentController.GetFormattedPriceForPackage(shopType));
            _oldPrice.SetText(_paymentController.GetFormattedOldPriceForPackage(shopType));

			_mainAnalyticsController.SendSpecialOfferEvent(shopType, callReason);

		    // Storing the type shown now makes the next opening advance one step further.
		    offerController.SetLastOpenedType(_fairytaleOfferType);
		}

		public override void OnBuyButtonClick()
		{
			Callback(GetShopType(_fairytaleOfferType));
		}

	    /// <summary>
	    /// Advances the rotation from 1 to 2 to 3 and back to 1, and any other value starts at
	    /// Fairytale2; after Fairytale3, the panel shows Fairytale1, sold as OfferFairytale1.
	    /// </summary>
	    FairytaleOfferType GetCurrentType(FairytaleOfferType last)
	    {
		    switch (last)
		    {
			    case FairytaleOfferType.Fairytale1:
				    return FairytaleOfferType.Fairytale2;
			    case FairytaleOfferType.Fairytale2:
				    return FairytaleOfferType.Fairytale3;
			    case FairytaleOfferType.Fairytale3:
				    return FairytaleOfferType.Fairytale1;
		    }

		    return FairytaleOfferType.Fairytale2;
	    }

		/// <summary>
		/// Maps each offer type to its shop item, falling back to OfferFairytale2 as GetCurrentType
		/// does.
		/// </summary>
		ShopItemType GetShopType(FairytaleOfferType type)
		{
		    switch (type)
		    {
		        case FairytaleOfferType.Fairytale1:
		            return ShopItemType.OfferFairytale1;
		        case FairytaleOfferType.Fairytale2:
		            return ShopItemType.OfferFairytale2;
		        case FairytaleOfferType.Fairytale3:
		            return ShopItemType.OfferFairytale3;
		    }

		    return ShopItemType.OfferFairytale2;
		}
	}
}
