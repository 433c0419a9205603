/*
 * Shows a season offer window whose package rows are set up in the inspector. Initialize sets the
 * localized header and fills each row's coins, price and discount title from the payment
 * controller. It also hooks the timer refresh to the offers controller's saved-data event, starts
 * the timer coroutine and reports the offer view. OnClose removes the hook, and buying a package
 * hands it to the base class and then closes the window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Analytics;
using Analytics.Main;
using DG.Tweening;
using Facebook.Unity;
using Feathers.Model;
using Language;
using Map;
using Network.Http;
using Network.Http.Services;
using Payment;
using Rewards;
using Sharing;
using Social;
using TemporalOffers;
using UnityEngine;
using Zenject;

namespace Windows.SeasonOffer.VelvetSeason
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

        [SerializeField]
        private List<PackageData> _packages = new List<PackageData>();

        private TimeSpan _timeUntilEnd;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);

            // Removed again in OnClose; without that pairing the offers controller would keep
            // calling into a closed window.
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
            // For each row the coin count is read from the package's rewards under
            // RewardType.Coins. The price is written with two decimals and the currency code
            // appended directly, so 4.5 with "USD" shows "4.50USD".
            foreach (PackageData package in _packages)
            {
                package.Coins.SetText(_paymentController.GetRewardsForShopItemType(package.ShopType)[Rewards.RewardType.Coins].ToString());
                package.Price.SetText(_paymentController.GetPriceValueForPackage(package.ShopType).ToString("0.00") + _paymentController.GetCurrencyCodeForPackage(package.ShopType));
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
        /// The window closes as soon as the base call returns, without waiting for the purchase
        /// result.
        /// </summary>
        protected override void BuyPackage(ShopItemType shopType)
        {
            base.BuyPackage(shopType);
            _windowsController.CloseWindow(WindowType, true, false);
        }

        /// <summary>
        /// Serializable so Unity's inspector can edit each row of the _packages list.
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
