/*
 * Drives one clear-field section. Setup stores the window params, hooks the cancel and clear
 * buttons, shows the price for the section id and sends a view event. Clear spends coins when the
 * balance covers the price, then closes the window and runs OnClear. Otherwise it opens the coins
 * shop with a purchase reason and the price, and this window stays open. Cancel closes the window
 * and runs OnCancel. Setup must run before any click, since every handler reads _params.
 */
using System;
using Analytics;
using Analytics.Main.Events.Match3.ClearField;
using Analytics.NorneRio.Events;
using Configs;
using Localizations;
using Models.Roots.Players.Payments;
using Models.Roots.Players.Resources.Coins;
using UnityEngine;
using Utils;
using Utils.Extensions;
using Windows.CoinsShop;
using Zenject;

namespace Windows.ClearField.Sections
{
    public class Section : MonoBeh
    {
        #region InjectFields

        [Inject] private readonly CoinsModel _coinsModel = default;
        [Inject] private readonly IAnalyticsSender _analyticsSender = default;

        #endregion

        #region UnityFields

        [SerializeField] private tk2dUIItem _cancelButtonUiItem = default;
        [SerializeField] private tk2dUIItem _clearButtonUiItem = default;
        [SerializeField] private LocalizedText _priceLocalizedText = default;

        #endregion

        #region PrivateFields

        private ClearFieldWindowParams _params;

        #endregion

        #region Properties

        /// <summary>
        /// Looked up from the constant table on every read, so it always follows _params.SectionId.
        /// Reading it while _params is still null fails.
        /// </summary>
        private int Price => ClearFieldWindowConstants.Prices[_params.SectionId];

        #endregion

        public void Setup(ClearFieldWindowParams @params)
        {
            // Assigned first because the price lookup a few lines below depends on it.
            _params = @params;

            _cancelButtonUiItem.OnClick += OnCancelButtonClick;
            _clearButtonUiItem.OnClick += OnClearButtonClick;

            _priceLocalizedText.SetParams(Price);

            SendViewAnalytics(_params.SectionId);
        }

        /// <summary>
        /// Removes the handlers added in Setup, so a torn-down section stops reacting to clicks.
        /// </summary>
        public void Teardown()
        {
            _cancelButtonUiItem.OnClick -= OnCancelButtonClick;
            _clearButtonUiItem.OnClick -= OnClearButtonClick;
        }

        private void OnCancelButtonClick()
        {
            WindowsManager.CloseWindow(WindowId.ClearField).Then(_params.OnCancel);
        }

        private void OnClearButtonClick()
        {
            // An equal balance is enough. Example: with a price of 30, 40 coins leaves 10 and
            // clears; 25 coins deducts nothing and opens the shop instead.
            if (_coinsModel.CoinsCount >= Price)
            {
                _coinsModel.CoinsCount -= Price;
                SendClearAnalytics(_params.SectionId);
                WindowsManager.CloseWindow(WindowId.ClearField).Then(_params.OnClear);
            }
            else
            {
                // The transaction context gets the full price, not the shortfall.
                WindowsManager.OpenWindow(WindowId.CoinsShop,
                    new CoinsShopWindowParams(new TransactionContext(GetCoinsPurchaseReason(_params.SectionId), Price)));
            }
        }

        private void SendViewAnalytics(SectionId sectionId)
        {
            switch (sectionId)
            {
                case SectionId.Bomb:
                    _analyticsSender.SendEventAsync(() => new LostTargetScreenViewEvent());
                    break;
                case SectionId.Owl:
                    _analyticsSender.SendEventAsync(() => new TileTimerScreenViewEvent());
                    break;
                // Unknown sections only log here, whereas GetCoinsPurchaseReason throws for them.
                default:
                    Log.Info("cant find implementation for {0}".FormatString(sectionId), LogContext.Default);
                    break;
            }
        }

        private void SendClearAnalytics(SectionId sectionId)
        {
            switch (sectionId)
            {
                case SectionId.Bomb:
                    _analyticsSender.SendEventAsync(() => new BlockerPurchasePetardEvent());
                    _analyticsSender.SendEventAsync(() => new TileTimerPurchaseEvent());
                    break;
                case SectionId.Owl:
                    _analyticsSender.SendEventAsync(() => new BlockerPurchaseBirdEvent());
                    // Each event is passed as a lambda for the sender to build; this is the only
                    // one here that takes the price.
                    _analyticsSender.SendEventAsync(() => new LostTargetPurchaseEvent(Price));
                    break;
                default:
                    Log.Info("cant find implementation for {0}".FormatString(sectionId), LogContext.Default);
                    break;
            }
        }

        private static CoinsPurchaseReason GetCoinsPurchaseReason(SectionId sectionId)
        {
            switch (sectionId)
            {
                case SectionId.Bomb:
                    return CoinsPurchaseReason.ForBombs;
                case SectionId.Owl:
                    return CoinsPurchaseReason.ForOwls;
                // Only reached when coins fall short, so an unknown section throws from the clear
                // click.
                default:
                    throw new Exception("cant find implementation for {0}".FormatString(sectionId));
            }
        }
    }
}
