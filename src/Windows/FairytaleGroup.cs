/*
 * Offer panel that rotates through three fairytale offers. Each opening moves on from the last
 * shown type and shows only that type's reward group. It fills the coin count and both prices from
 * the payment controller, sends an analytics event and saves the shown type. Buying later maps the
 * same saved type to its shop type.
 */
using System;
using UnityEngine;
using Zenject;
using System.Collections.Generic;
using System.Linq;
using RegularOffers;
using RegularOffers.Fairytale;

namespace Windows
{
    public class FairytaleGroup : OfferGroup
    {
        [Inject] private readonly IRegularOffersController _regularOffersController;

        private FairytaleOfferType _fairytaleOfferType;

        [SerializeField]
        private List<RewardGroupData> _rewardsGroups = new List<RewardGroupData>();

        public override void Initialize(PopupWindowCallReason callReason)
        {
            var controller = _regularOffersController.GetOfferController<FairytaleOfferController>(RegularOfferType.Fairytale);
            var lastType = controller.GetLastOpenedType();
            // The panel shows the type after the last one opened, so successive openings cycle
            // through the offers.
            _fairytaleOfferType = GetCurrentType(lastType);
            // Every configured group is switched, so exactly the groups whose Type matches stay
            // visible.
            _rewardsGroups.ForEach(c => c.Group.SetActive(c.Type == _fairytaleOfferType));
            var currentGroup = _rewardsGroups.FirstOrDefault(c=>c.Type == _fairytaleOfferType);
            var shopType = GetShopType(_fairytaleOfferType);
            // The reward table of the shop package is indexed by coins to get the number shown in
            // the matching group.
            string value = _paymentController.GetRewardForPurchase(shopType)[RewardType.Coins].ToString();
            currentGroup.Count.SetText(value);
            // The price uses two decimals followed by the currency code, so 1.5 with USD shows as
            // 1.50USD.
            _price.SetText(_paymentController.GetPriceValueForPackage(shopType).ToString("0.00") + _paymentController.GetCurrencyCodeForPackage(shopType));
            _oldPrice.SetText(_paymentController.GetOldPriceForPackage(shopType).ToString("0.00") + _paymentController.GetCurrencyCodeForPackage(shopType));
            _analyticsController.SendSpecialOfferEvent(shopType, callReason);
            // Saved only after display, so the next opening advances past the type just shown.
            controller.SetLastOpenedType(_fairytaleOfferType);
        }

        public override void OnBuyButtonClick()
        {
            Callback(GetShopType(_fairytaleOfferType));
        }

        /// <summary>
        /// Order is 1 to 2, 2 to 3 and 3 to 1. Any other value, such as no offer shown yet, starts
        /// at 2.
        /// </summary>
        private FairytaleOfferType GetCurrentType(FairytaleOfferType last) {
            switch (last) {
                case FairytaleOfferType.Fairytale1:return FairytaleOfferType.Fairytale2;
                case FairytaleOfferType.Fairytale2:return FairytaleOfferType.Fairytale3;
                case FairytaleOfferType.Fairytale3: return FairytaleOfferType.Fairytale1;
                default: return FairytaleOfferType.Fairytale2;
            }
        }

        /// <summary>
        /// Each offer type has its own shop package, and unknown types fall back to the second one.
        /// </summary>
        private ShopType GetShopType(FairytaleOfferType type) {
            switch (type) {
                case FairytaleOfferType.Fairytale1: return ShopType.OfferFairytale1;
                case FairytaleOfferType.Fairytale2: return ShopType.OfferFairytale2;
                case FairytaleOfferType.Fairytale3: return ShopType.OfferFairytale3;
                default: return ShopType.OfferFairytale2;
            }
        }

        /// <summary>
        /// Inspector entry that pairs a fairytale type with its reward group object and the text
        /// that shows its coin count.
        /// </summary>
        [Serializable]
        public class RewardGroupData
        {
            public FairytaleOfferType Type;
            public GameObject Group;
            public TextMeshController Count;
        }
    }
}
