/*
 * Shows the Velvet Season offer as a list of packages set up in the inspector. Initialize sets the
 * upper-cased header, fills each package's coin reward, price and discount title, and reports the
 * view under the first package type. Saved-data updates are routed to UpdateTimer until OnClose.
 * Buying starts the purchase through the base class and closes the window at once, without waiting
 * for the purchase result.
 */
using System.Collections.Generic;
using Analytics_Legacy.Main;
using Languages;
using Map_Legacy;
using Rewards_Legacy;
using RuntimeStatic;
using TemporalOffers;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Windows_Legacy.SeasonOffer.VelvetSeason
{
    public class VelvetSeasonWindow : BaseSeasonOfferWindow
    {
        [Inject] private readonly ITemporalOffersController _temporalOffersController;
        [Inject] private readonly VelvetSeasonButton _velvetSeasonButton;

        /// <summary>
        /// One entry per shown package; each entry names its shop item type and the three labels to
        /// fill.
        /// </summary>
        [SerializeField] List<PackageData> _packages = new List<PackageData>();

        [SerializeField] TextMeshController _timer;
        [SerializeField] TextMeshController _header;

        private System.TimeSpan _timeUntilEnd;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _temporalOffersController.OnSavedDataUpdated += UpdateTimer;
            _header.SetText(Localization.GetText(LocalizationStringId.VelvetSeasonOfferWindowHeader).ToUpper());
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

        private System.Collections.IEnumerator TimerCoroutine()
        {
            yield break;
        }

        private void InitializePackages()
        {
            // Each price is the numeric value with two decimals followed directly by the currency
            // code, so 4.5 and USD give 4.50USD; the decimal separator follows the current
            // culture.
            foreach (var package in _packages)
            {
                package.Coins.SetText(_paymentController.GetRewardsForShopItemType(package.ShopType)[RewardType.Coins].ToString());
                package.Price.SetText(_paymentController.GetPriceValueForPackage(package.ShopType).ToString("0.00") + _paymentController.GetCurrencyCodeForPackage(package.ShopType));
                package.DiscountTitle.SetText(Localization.GetText(LocalizationStringId.VelvetSeasonOfferWindowDiscount).ToUpper());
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

        protected override void BuyPackage(ShopItemType shopType)
        {
            base.BuyPackage(shopType);
            // Any purchase result arrives after the window is already closed.
            WindowsManager.CloseWindow(WindowType, true);
        }

        /// <summary>
        /// Serializable so that Unity can show and save the package entries in the inspector.
        /// </summary>
        [System.Serializable]
        class PackageData
        {
            public ShopItemType ShopType;
            public TextMeshController Coins;
            public TextMeshController Price;
            public TextMeshController DiscountTitle;
        }
  
    }
}
