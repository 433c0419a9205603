/*
 * Shows the Valentine's Day offer: one package's coin reward and formatted price, an analytics
 * event, and a purchase listener that closes the window on success. The remaining offer time is
 * read into _timeUntilEnd on open and again whenever the offer controller reports updated saved
 * data. Initialize and OnClose add and remove the same two subscriptions.
 */
using Mitaro.TreasureHunters.Payment;
using Mitaro.TreasureHunters.Rewards;
using Mitaro.TreasureHunters.TemporalOffers;
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace Mitaro.TreasureHunters.Windows.SeasonOffer.ValentinesDay
{
    public class ValentinesDayWindow : BaseSeasonOfferWindow
    {
        [Inject]
		private readonly ITemporalOffersController _temporalOffersController;
		[Inject]
		private Payment.Signals.ItemPurchaseSuccededSignal itemPurhaseSuccededSignal;

        [SerializeField]
        private TextMeshController _timer;
        [SerializeField]
        private TextMeshController _price;
        [SerializeField]
        private TextMeshController _reward;

        private TimeSpan _timeUntilEnd;

        public override void Initialize(BaseWindowParams @params)
        {
            base.Initialize(@params);
            _temporalOffersController.OnSavedDataUpdated += UpdateTimer;
            InitializePackage();
            // Reads the remaining time once on open, before waiting for any saved-data update.
            UpdateTimer();
            StartCoroutine(TimerCoroutine());
            _mainAnalyticsController.SendSpecialOfferEvent(ShopItemType.OfferValentinesDay, _params.ShowPlace);
			this.itemPurhaseSuccededSignal.Event += this.OnPurchaseSuccededEvent;
        }

        public override void OnClose()
        {
            base.OnClose();
            _temporalOffersController.OnSavedDataUpdated -= UpdateTimer;
			this.itemPurhaseSuccededSignal.Event -= this.OnPurchaseSuccededEvent;
		}

		private void OnPurchaseSuccededEvent(PurchaseData purchaseData)
		{
			this._windowsController.CloseWindow(this.WindowType, true, false);
		}

        private void UpdateTimer()
        {
            _timeUntilEnd = _temporalOffersController.GetTimeUntilEnd(TemporalOfferType.ValentinesDay);
        }

        private IEnumerator TimerCoroutine()
        {
            yield break;
        }

        private void InitializePackage()
        {
            _reward.SetText(_paymentController.GetRewardsForShopItemType(ShopItemType.OfferValentinesDay)[RewardType.Coins].ToString());
            _price.SetText(_paymentController.GetFormattedPriceForPackage(ShopItemType.OfferValentinesDay));
        }

        /// <summary>
        /// Starts the purchase through the base class; the window closes only later, when the
        /// purchase success signal arrives.
        /// </summary>
        private void OnBuyButtonClick()
        {
            BuyPackage(ShopItemType.OfferValentinesDay);
        }
    }
}
