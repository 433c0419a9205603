/*
 * Offer window for the AceInTheHole product with a countdown: the offer lasts 15 minutes from the
 * model's start date. Setup computes the remaining time and starts a coroutine that shows it each
 * second and closes the window at zero. After an application pause the remaining time is
 * recomputed from the clock. A completed purchase of this product closes the window and then opens
 * the new-season window.
 */
using System;
using System.Collections;
using Models.Roots.Players.Offers.Classic.AceInTheHole;
using Modules.ApplicationPauses.Signals;
using Purchasing.Products;
using TMPro;
using UnityEngine;
using Utils.Extensions;
using Utils.Extensions.Coroutines;
using Zenject;

namespace Windows.ClassicOffers.AceInTheHole
{
    public class AceInTheHoleWindow : ClassicOfferWindow<AceInTheHoleWindowParams>
    {
        [Inject] private readonly AceInTheHoleOfferModel _aceInTheHoleOfferModel;
        [Inject] private ModelHasBeenUpdatedAfterPause _modelHasBeenUpdatedAfterPause;
        [SerializeField] private TextMeshPro _timerTextMesh;

        private TimeSpan _timeUntilEnd;

        protected override ProductId ProductId => ProductId.AceInTheHole;

        public override void Setup(WindowId windowId, IWindowParams windowParams = null)
        {
            base.Setup(windowId, windowParams);
            _modelHasBeenUpdatedAfterPause += OnModelHasBeenUpdatedAfterPause;
            UpdateTimer();
            CoTimer().Execute(this);
        }

        public override void Teardown()
        {
            base.Teardown();
            _modelHasBeenUpdatedAfterPause -= OnModelHasBeenUpdatedAfterPause;
        }

        protected override void OnPurchaseHasBeenCompleted(ProductId productId)
        {
            if (productId != ProductId.AceInTheHole)
            {
                return;
            }
            CloseThisWindow().Then(() =>
            {
                WindowsManager.OpenWindow(WindowId.NewSeason, new NewSeason.NewSeasonWindowParams());
            });
        }

        private void OnModelHasBeenUpdatedAfterPause()
        {
            UpdateTimer();
        }

        private void UpdateTimer()
        {
            // For example, a start 10 minutes ago leaves 5 minutes, about 300 ticks. A start more
            // than 15 minutes ago gives a negative span, so the coroutine skips its loop and
            // closes at once.
            _timeUntilEnd = _aceInTheHoleOfferModel.DateOfStart.AddMinutes(15) - DateTime.Now;
        }

        private IEnumerator CoTimer()
        {
            var text = Localizations.Localization.GetString(LocalizationStringId.AceInTheHoleOfferWindowTimer);
            while (_timeUntilEnd.TotalSeconds > 0)
            {
                var timeUntilEnd = _timeUntilEnd.FormatToTimer(TimerFormatType.DaysOrHhMmSs);
                _timerTextMesh.text = $"{text} {timeUntilEnd}";
                yield return new WaitForSeconds(1);
                // The span is counted down locally one second at a time; UpdateTimer resets it
                // from the clock after a pause.
                _timeUntilEnd = _timeUntilEnd.Subtract(new TimeSpan(0, 0, 1));
            }
            CloseThisWindow();
        }
    }
}
