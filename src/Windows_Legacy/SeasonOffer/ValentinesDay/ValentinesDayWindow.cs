/*
 * Shows the Valentine's Day offer for one package. Initialize fills its coin reward and price,
 * subscribes UpdateTimer to saved-data updates and calls it once. It then starts TimerCoroutine
 * and reports the view with the show place. A successful purchase closes the window. OnClose
 * removes both subscriptions.
 */
using Analytics_Legacy.Main;
using Languages;
using Rewards_Legacy;
using RuntimeStatic;
using TemporalOffers;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Windows_Legacy.SeasonOffer.ValentinesDay
{
    public class ValentinesDayWindow : BaseSeasonOfferWindow
    {
        [Inject] private readonly ITemporalOffersController _temporalOffersController;

        [Inject] private Payment.Signals.ItemPurchaseSuccededSignal itemPurhaseSuccededSignal;

        [SerializeField] private TextMeshController _timer;
        [SerializeField] private TextMeshController _price;
        [SerializeField] private TextMeshController _reward;
        
        private System.TimeSpan _timeUntilEnd;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _temporalOffersController.OnSavedDataUpdated += UpdateTimer;
            InitializePackage();
            UpdateTimer();
            StartCoroutine(TimerCoroutine());
            _mainAnalyticsController.SendSpecialOfferEvent(ShopItemType.OfferValentinesDay, _params.ShowPlace);
            itemPurhaseSuccededSignal += OnPurchaseSuccededEvent;
        }

        public override void OnClose()
        {
            base.OnClose();
            _temporalOffersController.OnSavedDataUpdated -= UpdateTimer;
            itemPurhaseSuccededSignal -= OnPurchaseSuccededEvent;
        }

        private void OnPurchaseSuccededEvent(PurchaseData purchaseData)
        {
            WindowsManager.CloseWindow(WindowType,true);
        }

        private void UpdateTimer()
        {
        }

        private System.Collections.IEnumerator TimerCoroutine()
        {
            yield break;
        }


        private void InitializePackage()
        {
            // The reward label shows the Coins entry of the package's rewards, so the package must
            // define a coin reward.
            _reward.SetText(_paymentController.GetRewardsForShopItemType(ShopItemType.OfferValentinesDay)[RewardType.Coins].ToString());
            _price.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.OfferValentinesDay));
        }


        private void OnBuyButtonClick()
        {
            // The purchase goes through the base class's BuyPackage with the Valentine's Day
            // package type.
            BuyPackage(ShopItemType.OfferValentinesDay);
        }
    }
}
