/*
 * Shows a two-package Easter offer. Initialize fills the coin reward and formatted price for
 * EasterSpecialOffer1 and EasterSpecialOffer2, reports one special-offer view and starts the
 * injected timer. Each timer tick writes a countdown, and the timer's end closes the window, as
 * does a successful purchase. Every saved-data update from the temporal offers controller calls
 * the timer's Start again. OnClose removes both subscriptions and stops the timer, so each
 * Initialize needs a matching close.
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

namespace Windows_Legacy.SeasonOffer.EasterSpecial
{
    public class EasterSpecialOfferWindow : BaseSeasonOfferWindow
    {
        [Inject] private readonly ITemporalOffersController _temporalOffersController;
        [Inject] private readonly Timer _timer;
        [Inject] private Payment.Signals.ItemPurchaseSuccededSignal itemPurhaseSuccededSignal;

        [SerializeField] private TextMeshController _timerText;
        [SerializeField] private TextMeshController _firstPrice;
        [SerializeField] private TextMeshController _firstReward;        
        [SerializeField] private TextMeshController _secondPrice;
        [SerializeField] private TextMeshController _secondReward;        

        private System.TimeSpan _timeUntilEnd;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _temporalOffersController.OnSavedDataUpdated += StartTimer;
            InitializePackage();
            // The view event names only the first package type, together with _params.ShowPlace.
            _mainAnalyticsController.SendSpecialOfferEvent(ShopItemType.EasterSpecialOffer1, _params.ShowPlace);
            itemPurhaseSuccededSignal += OnPurchaseSuccededEvent;
            StartTimer();
            GetAnimator().Play("Default");
        }

        public override void OnClose()
        {
            base.OnClose();
            _temporalOffersController.OnSavedDataUpdated -= StartTimer;
            itemPurhaseSuccededSignal -= OnPurchaseSuccededEvent;
            _timer.Stop();
        }

        private void StartTimer()
        {
            _timer.Start(OnTimerEnded, OnTimerTicked);
        }

        private void OnTimerTicked(int value)
        {
            // The tick value is read as whole seconds: 93784 becomes 1 day 2 hours 3 minutes 4
            // seconds before it is formatted with the day-or-seconds timer format.
            string time = new System.TimeSpan(0,0, value).FormatToTimer(TimerFormatType.DdHhMmOrHhMmSs);
            _timerText.SetText(time);
        }

        private void OnTimerEnded()
        {
            WindowsManager.CloseWindow(WindowType, true);
        }

        private void OnPurchaseSuccededEvent(PurchaseData purchaseData)
        {
            WindowsManager.CloseWindow(WindowType, true);
        }

        private void InitializePackage()
        {
            // Each reward label shows the Coins entry of that package's rewards, so both packages
            // must define a coin reward.
            _firstReward.SetText(_paymentController.GetRewardsForShopItemType(ShopItemType.EasterSpecialOffer1)[RewardType.Coins].ToString());
            _firstPrice.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.EasterSpecialOffer1));
            _secondReward.SetText(_paymentController.GetRewardsForShopItemType(ShopItemType.EasterSpecialOffer2)[RewardType.Coins].ToString());
            _secondPrice.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.EasterSpecialOffer2));
        }

        private void OnFirstBuyButtonClick()
        {
            // Both buy handlers go through the base class's BuyPackage and differ only in the
            // package type.
            BuyPackage(ShopItemType.EasterSpecialOffer1);
        }

        private void OnSecondButButtonClick()
        {
            BuyPackage(ShopItemType.EasterSpecialOffer2);
        }
    }
}
