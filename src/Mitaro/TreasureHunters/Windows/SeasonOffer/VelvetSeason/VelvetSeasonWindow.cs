/*
 * Shows the velvet-season offer with packages configured in the inspector, each with its coins,
 * price and discount label. Initialize sets the localized upper-case header, fills every package
 * and logs an analytics event naming the first package. It also subscribes to saved-data updates,
 * which OnClose removes. Buying either package goes through the base purchase and closes the
 * window at once, without waiting for a purchase signal.
 */
using Mitaro.TreasureHunters.Buildings;
using Mitaro.TreasureHunters.Language;
using Mitaro.TreasureHunters.Map;
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.TemporalOffers;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.SeasonOffer.VelvetSeason
{
    public class VelvetSeasonWindow : BaseSeasonOfferWindow
    {
        [Inject]
		private readonly ITemporalOffersController _temporalOffersController;
        [Inject]
		private readonly VelvetSeasonButton _velvetSeasonButton;

        [SerializeField]
        private TextMeshController _timer;
        [SerializeField]
        private TextMeshController _header;
        /// <summary>
        /// Each entry binds a shop item type to its three text fields. Order and count come from
        /// the inspector, and an empty list leaves every package text unchanged.
        /// </summary>
        [SerializeField]
        private List<PackageData> _packages = new List<PackageData>();

        private TimeSpan _timeUntilEnd;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _temporalOffersController.OnSavedDataUpdated += UpdateTimer;
            _header.SetText(LanguageController.GetText(LangElement.VelvetSeasonOfferWindowHeader).ToUpper());
            InitializePackages();
            UpdateTimer();
            StartCoroutine(TimerCoroutine());
            _mainAnalyticsController.SendSpecialOfferEvent(ShopItemType.OfferVelvetSeason1, _params.ShowPlace);
        }

        public override void OnClose()
        {
            base.OnClose();
            _temporalOffersController.OnSavedDataUpdated -= UpdateTimer;
        }

        private void UpdateTimer()
        {
        }

        private IEnumerator TimerCoroutine()
        {
            yield break;
        }

        private void InitializePackages()
        {
            // Each price is the raw value with two decimals followed directly by the currency
            // code: 4.5 with code USD shows as 4.50USD, with no space between them.
            foreach (var package in _packages)
            {
                package.Coins.SetText(_paymentController.GetRewardsForShopItemType(package.ShopType)[Rewards.RewardType.Coins].ToString());
                package.Price.SetText(_paymentController.GetPriceValueForPackage(package.ShopType).ToString("0.00")
                    + _paymentController.GetCurrencyCodeForPackage(package.ShopType));
                package.DiscountTitle.SetText(LanguageController.GetText(LangElement.VelvetSeasonOfferWindowDiscount).ToUpper());
            }
        }

        private void FirstPackageBuyButtonOnClick()
        {
            BuyPackage(ShopItemType.OfferVelvetSeason1);
        }

        private void SecondPackageBuyButtonOnClick()
        {
            BuyPackage(ShopItemType.OfferVelvetSeason2);
        }

        /// <summary>
        /// Closes the window right after calling the base purchase, with no check of the purchase's
        /// outcome.
        /// </summary>
        protected override void BuyPackage(ShopItemType shopType)
        {
            base.BuyPackage(shopType);
            _windowsController.CloseWindow(WindowType, true, false);
        }

        /// <summary>
        /// Serializable so that Unity can show and store the package list in the inspector.
        /// </summary>
        [Serializable]
        private class PackageData
        {
            public ShopItemType ShopType;
            public TextMeshController Coins;
            public TextMeshController Price;
            public TextMeshController DiscountTitle;
        }
    }

}
