/*
 * Shows the new-season offer for one package. Initialize fills the duration text and price,
 * reports the view and starts the injected timer. It also plays the window animator and a one-shot
 * Spine animation. Timer ticks write an hours-minutes-seconds countdown, and either the timer's
 * end or a successful purchase closes the window. Saved-data updates call the timer's Start again.
 * OnClose removes both subscriptions and stops the timer.
 */
using Analytics_Legacy.Main;
using Languages;
using Rewards_Legacy;
using RuntimeStatic;
using Spine.Unity;
using TemporalOffers;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Zenject;

namespace Windows_Legacy.SeasonOffer.NewSeason
{
    public class NewSeasonOfferWindow : BaseSeasonOfferWindow
    {
        [Inject] private readonly ITemporalOffersController _temporalOffersController;
        [Inject] private readonly Timer _timer;
        [Inject] private Payment.Signals.ItemPurchaseSuccededSignal itemPurhaseSuccededSignal;

        [SerializeField] private TextMeshController _timerText;
        [SerializeField] private TextMeshController _price;
        [SerializeField] private TextMeshController _unlimText;
        [SerializeField] private SkeletonAnimation _animator;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _temporalOffersController.OnSavedDataUpdated += StartTimer;
            InitializePackage();
            _mainAnalyticsController.SendSpecialOfferEvent(ShopItemType.NewSeasonOffer, _params.ShowPlace);
            itemPurhaseSuccededSignal += OnPurchaseSuccededEvent;
            StartTimer();
            GetAnimator().Play("Default");

            // Track 0 plays the clip named animation once, without looping, each time the window
            // is initialized.
            _animator.state.SetAnimation(0, "animation", false);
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
            // Ticks are whole seconds, so 3725 becomes 1 hour 2 minutes 5 seconds before
            // formatting.
            string time = new System.TimeSpan(0, 0, value).FormatToTimer(TimerFormatType.HhMmSs);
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
            // The duration text is a literal picked by language rather than a localization lookup:
            // Russian gets its own string and every other language gets the English one.
            _unlimText.SetText(Localization.CurrentLanguage == Language.Russian ? "1 час" : "1 hour");
            _price.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.NewSeasonOffer));
        }

        private void OnBuyButtonClick()
        {
            BuyPackage(ShopItemType.NewSeasonOffer);
        }
    }
}
