/*
 * Window for the new-season offer. Setup subscribes to the buy button, purchase completion and
 * post-pause model update, shows the localized price, and starts a countdown to the offer's end.
 * Teardown removes those subscriptions and stops the timer. The countdown ending or the close
 * button closes the window and chains the params callback with Then. A completed purchase of this
 * product closes the window without that callback.
 */
using System;
using TMPro;
using UnityEngine;
using UnusualOffers;
using UnusualOffers.Notifications;
using Purchasing;
using Purchasing.Signals;
using Models.Roots.Players.Payments;
using Utils;
using Utils.Extensions;
using Modules.ApplicationPauses.Signals;
using Purchasing.Products;
using Zenject;

namespace Windows.UnusualOffers.NewSeasonOffer
{
    using Timer = Utils.Timer;
    public class NewSeasonOfferWindow : UnusualOfferWindow
    {
        [Inject] private readonly UnusualOffersManager _unusualOffersManager;
        [Inject] private readonly IPurchaser _purchaser;
        [Inject] private PurchaseHasBeenCompleted _purchaseHasBeenCompleted;
        [Inject] private ModelHasBeenUpdatedAfterPause _modelHasBeenUpdatedAfterPause;
        [SerializeField] private TextMeshPro _timerTextMesh;
        [SerializeField] private TextMeshPro _priceTextMesh;
        [SerializeField] private tk2dUIItem _buyButtonUiItem;
        private readonly Timer _timer = new Timer();

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);

            _buyButtonUiItem.OnClick += OnBuyButtonClick;

            _purchaseHasBeenCompleted += OnPurchaseHasBeenCompleted;
            _modelHasBeenUpdatedAfterPause += OnModelHasBeenUpdatedAfterPause;

            _priceTextMesh.text = _purchaser.GetLocalizedPriceString(ProductId.NewSeasonOffer);

            StartTimer();
        }

        public override void Teardown()
        {
            base.Teardown();

            _buyButtonUiItem.OnClick -= OnBuyButtonClick;

            _purchaseHasBeenCompleted -= OnPurchaseHasBeenCompleted;
            _modelHasBeenUpdatedAfterPause -= OnModelHasBeenUpdatedAfterPause;

            _timer.Stop();
        }

        protected override void OnCloseButtonClick()
        {
            CloseThisWindow().Then(_params.Callback);
        }

        private void StartTimer()
        {
            // The timer is set again from the manager's remaining time on every start, so a
            // restart after a pause counts from the current remaining time, not the old one.
            _timer.Setup(_unusualOffersManager.GetTimeUntilEnd(UnusualOfferId.NewSeasonOffer));
            _timer.Start(
                () =>
                {
                    CloseThisWindow().Then(_params.Callback);
                },
                value =>
                {
                    // value is whole seconds; for example, 3725 becomes a TimeSpan of 1 hour 2
                    // minutes 5 seconds, shown in HhMmSs form.
                    var timeSpan = new TimeSpan(0, 0, value);
                    var text = timeSpan.FormatToTimer(TimerFormatType.HhMmSs);
                    _timerTextMesh.SetText(text);
                });
        }

        private void OnBuyButtonClick()
        {
            // Without a connection no purchase is attempted, and the NoInternet window opens
            // instead.
            if (!Internets.Internet.IsConnected())
            {
                WindowsManager.OpenWindow(Windows.WindowId.NoInternet);
                return;
            }
            
            _purchaser.BuyProduct(
                ProductId.NewSeasonOffer,
                new TransactionContext(ProductId.NewSeasonOffer));
        }

        private void OnPurchaseHasBeenCompleted(ProductId productId)
        {
            // Completions for other products are ignored.
            if (productId == ProductId.NewSeasonOffer)
            {
                CloseThisWindow();
            }
        }

        private void OnModelHasBeenUpdatedAfterPause()
        {
            StartTimer();
        }
    }
}
